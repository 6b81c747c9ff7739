// Stand-in for the Unity engine: Object, the base of everything in a scene, with destroy, find and clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj != null && !Host.doomed.Contains(obj))
				Host.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		// Only objects active in the scene are found, as in Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var g in Host.objects)
				if (g.activeInHierarchy)
				{
					if (type.IsInstanceOfType(g))
						found.Add(g);
					foreach (var c in g.comps)
						if (type.IsInstanceOfType(c))
							found.Add(c);
				}
			var array = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(array);
			return array;
		}

		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Clones a GameObject (or a component's object) with its children and components; references to parts
		// of the original point at the clone's own parts. Awake/OnEnable run once the whole clone is built.
		public static Object Instantiate(Object original)
		{
			var src = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var root = Clone(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			foreach (var pair in map)
			{
				if (pair.Key is GameObject g)
					((GameObject)pair.Value).active = g.active;
				else if (!(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			if (root.activeInHierarchy)
				Host.Activate(root, true);
			return map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			g.active = false;
			map[src] = g;
			map[src.transform] = g.transform;
			src.transform.CopyTo(g.transform, parent);
			foreach (var c in src.comps)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g;
					g.comps.Add(n);
					map[c] = n;
				}
			foreach (var t in src.transform.children)
				Clone(t.gameObject, g.transform, map);
			return g;
		}

		// Delegates (events) and collections other than arrays and lists keep the clone's own fresh value.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(from);
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || v is IEnumerable && !(v is string || v is Array || v is IList))
						continue;
					f.SetValue(to, Copy(v, map));
				}
			if (from is Behaviour b)
				((Behaviour)to).on = b.on;
			to.Cloned();
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out var r) ? r : o;
			if (v is Array a && a.Rank == 1)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++)
					n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && !(v is Array))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l)
					n.Add(Copy(x, map));
				return n;
			}
			return v;
		}
	}
}
