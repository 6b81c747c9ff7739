// Stand-in for the Unity engine: GameObject, a named holder of components in a scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true, keep, asset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components)
				AddComponent(t);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		// A prefab (Host.Prefab) and everything under it is never active in the scene.
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool InScene { get { return !destroyed && !transform.root.gameObject.asset; } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Host.Activate(this, !was);
		}

		// Required components first, then Awake and OnEnable at once if the object is active.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (c is Behaviour b && activeInHierarchy)
				Host.Wake(b);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return comps.Find(type.IsInstanceOfType); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var found = new List<T>();
			Gather(this, found, includeInactive);
			return found.ToArray();
		}

		static void Gather<T>(GameObject g, List<T> found, bool all)
		{
			if (!all && !g.activeInHierarchy)
				return;
			foreach (var c in g.comps)
				if (c is T t)
					found.Add(t);
			foreach (var child in g.transform.children)
				Gather(child.gameObject, found, all);
		}

		// Active objects only.
		public static GameObject Find(string name)
		{
			return Host.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		// Calls the method (public or private) on every behaviour of this object that has it: no parameters when
		// value is null, else the one-parameter form that accepts value.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && Host.Method(b.GetType(), methodName, value?.GetType()) != null)
				{
					received = true;
					Host.Call(b, methodName, value);
				}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
