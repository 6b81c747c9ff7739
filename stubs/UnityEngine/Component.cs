// Stand-in for the Unity engine: Component, a part attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent(System.Type type) { return go.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

		// Called on a fresh clone after its fields were copied (Object.Instantiate).
		internal virtual void Cloned() { }
	}
}
