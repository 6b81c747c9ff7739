// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool on = true, awoken, started;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (!destroyed && gameObject.activeInHierarchy)
				{
					if (value)
						Host.Wake(this);
					else
						Host.Call(this, "OnDisable");
				}
			}
		}
	}
}
