// Stand-in for the Unity engine: the host's handle on it (scenes, one call per frame, reset) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		internal static string pendingLevel;
		static List<string> sceneNames = new List<string>();
		static List<Action> builders = new List<Action>();
		static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static int frame;
		static bool atEnd;

		public static bool QuitRequested;

		// Exceptions printed since the last Reset began: after a Reset, those raised while closing.
		public static int Exceptions;

		public static IEnumerable<GameObject> Objects { get { return objects.FindAll(g => g.InScene); } }

		// Scene index = order of registration; a name registered again gets the new builder.
		public static void RegisterScene(string name, Action build)
		{
			int index = sceneNames.IndexOf(name);
			if (index >= 0)
			{
				builders[index] = build;
				return;
			}
			sceneNames.Add(name);
			builders.Add(build);
		}

		// Makes go an asset: out of the scene, never updated nor found. Call it before adding components
		// so that they don't wake.
		public static void Prefab(GameObject go)
		{
			go.transform.Attach(null);
			go.asset = true;
		}

		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.real += deltaTime;
			Input.NextFrame();
			for (var todo = Behaviours(false); todo.Count > 0; todo = Behaviours(false))
				foreach (var b in todo)
					if (Runs(b) && !b.started)
					{
						b.started = true;
						if (Call(b, "Start") is IEnumerator e)
							StartRoutine((MonoBehaviour)b, e, null);
					}
			foreach (var b in Behaviours(true))
				if (Runs(b))
					Call(b, "Update");
			foreach (var c in routines.ToArray())
				if (Ready(c))
					Advance(c);
			routines.RemoveAll(c => c.done || c.owner.destroyed);
			foreach (var b in Behaviours(true))
				if (Runs(b))
					Call(b, "LateUpdate");
			atEnd = true;
			foreach (var c in routines.ToArray())
				if (c.wait is WaitForEndOfFrame && !(c.frame == frame && c.atEnd) && Live(c))
					Advance(c);
			atEnd = false;
			while (doomed.Count > 0)
			{
				var o = doomed[0];
				doomed.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel != null)
				Load();
		}

		// The app going to the background (true) or coming back (false): OnApplicationPause to every live behaviour.
		public static void Pause(bool paused)
		{
			foreach (var b in Behaviours(true))
				if (Runs(b))
					Call(b, "OnApplicationPause", paused);
		}

		// A fresh world: live objects destroyed with their callbacks, newest first so that the level's own go
		// before those kept across loads, then everything else dropped.
		public static void Reset()
		{
			Exceptions = 0;
			var live = objects.ToArray();
			Array.Reverse(live);
			foreach (var g in live)
				if (g.transform.parent == null && g.InScene)
					DestroyNow(g);
			foreach (var g in objects.ToArray())
				Kill(g);
			routines.Clear();
			doomed.Clear();
			sceneNames.Clear();
			builders.Clear();
			pendingLevel = null;
			frame = 0;
			QuitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			Application.OpenedURLs.Clear();
			Screen.width = 1280;
			Screen.height = 720;
			Screen.sleepTimeout = -2;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		static void Load()
		{
			var name = pendingLevel;
			pendingLevel = null;
			int index = sceneNames.IndexOf(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded: it is not registered");
				return;
			}
			foreach (var g in objects.ToArray())
				if (g.transform.parent == null && g.InScene && !g.keep)
					DestroyNow(g);
			builders[index]();
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.comps.ToArray())
						if (c is Behaviour b && !b.destroyed)
							Call(b, "OnLevelWasLoaded", index);
		}

		// Enabled behaviours of active scene objects: those started, or those not yet started.
		static List<Behaviour> Behaviours(bool started)
		{
			var list = new List<Behaviour>();
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.comps)
						if (c is MonoBehaviour b && b.on && b.started == started)
							list.Add(b);
			return list;
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.on && b.gameObject.activeInHierarchy; }

		// Awake once, then OnEnable if enabled.
		internal static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (Runs(b))
				Call(b, "OnEnable");
		}

		// Sends Awake/OnEnable (on) or OnDisable (off) down a hierarchy whose activeInHierarchy just changed.
		internal static void Activate(GameObject g, bool on)
		{
			foreach (var c in g.comps.ToArray())
				if (c is Behaviour b && !b.destroyed)
				{
					if (on)
						Wake(b);
					else if (b.on && b.awoken)
						Call(b, "OnDisable");
				}
			foreach (var t in g.transform.children.ToArray())
				if (t.gameObject.active)
					Activate(t.gameObject, on);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null)
				return;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Collect(g, all);
				foreach (var x in all)
					foreach (var c in x.comps.ToArray())
						Farewell(c);
				g.transform.Attach(null);
				foreach (var x in all)
					Kill(x);
			}
			else if (o is Component c && !(c is Transform))
			{
				Farewell(c);
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else if (!(o is Component))
				o.destroyed = true;
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (var t in g.transform.children)
				Collect(t.gameObject, all);
		}

		static void Farewell(Component c)
		{
			if (c is Behaviour b && b.awoken && !b.destroyed)
			{
				if (Runs(b))
					Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.comps)
				c.destroyed = true;
			objects.Remove(g);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string invoke)
		{
			var c = new Coroutine { owner = owner, routine = routine, invoke = invoke };
			routines.Add(c);
			Advance(c);
			return c;
		}

		// Coroutines of a disabled behaviour or an inactive object wait.
		static bool Live(Coroutine c) { return !c.done && !c.running && Runs(c.owner); }

		static bool Ready(Coroutine c)
		{
			if (!Live(c) || c.wait is WaitForEndOfFrame)
				return false;
			if (c.wait is Coroutine nested)
				return nested.done;
			return c.frame < frame && (!(c.wait is WaitForSeconds) || Time.now >= c.resumeAt - 1e-5);
		}

		static void Advance(Coroutine c)
		{
			bool more;
			c.running = true;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine("[exception] " + e);
				Exceptions++;
				more = false;
			}
			c.running = false;
			if (c.done)
				return;
			if (!more)
			{
				// Whoever waits on it goes on at once.
				c.done = true;
				foreach (var w in routines.ToArray())
					if (w.wait == c && Live(w))
						Advance(w);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			c.atEnd = atEnd;
			if (c.wait is WaitForSeconds s)
				c.resumeAt = Time.now + s.seconds;
		}

		// A message method by name, public or private, declared anywhere up the class chain; arg is the
		// type of its one parameter, or null for none.
		internal static MethodInfo Method(Type type, string name, Type arg)
		{
			var key = (type, name, arg);
			if (methods.TryGetValue(key, out var found))
				return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ps = m.GetParameters();
					if (m.Name == name && (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)))
					{
						found = m;
						break;
					}
				}
			return methods[key] = found;
		}

		// Calls a message if the behaviour has it; an exception is printed and the frame goes on, as in Unity.
		internal static object Call(Behaviour b, string name, object arg = null)
		{
			var m = Method(b.GetType(), name, arg?.GetType());
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, arg == null ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("[exception] " + e.InnerException);
				Exceptions++;
				return null;
			}
		}
	}
}
