using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The host's commands, one a line: what the player, or the level's play, does to the running game.
public static class Commands
{
	public const float Frame = 1 / 30f;

	// Runs one command, then one frame; false once the game has quit or on `quit`.
	public static bool Run(string line)
	{
		int comment = line.IndexOf('#');
		string[] words = (comment < 0 ? line : line.Substring(0, comment)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
		case "send" when words.Length > 4:
			Call(Find(words[1]), words[2], words);
			break;
		case "send":
			Send(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
			break;
		case "click":
			UICamera.Click(Find(words[1]));
			break;
		case "press":
		case "release":
			UICamera.Press(null, words[0] == "press");
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
			Input.SetKey(key, true);
			Host.Step(Frame);
			Input.SetKey(key, false);
			break;
		case "wait":
			for (float time = 0; time < float.Parse(words[1], CultureInfo.InvariantCulture) - Frame / 2 && !Host.QuitRequested; time += Frame)
			{
				Host.Step(Frame);
			}
			return !Host.QuitRequested;
		case "move":
			Find(words[1]).transform.position = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0);
			break;
		case "set":
			Set(words[1], words[2]);
			break;
		case "app" when words[1] == "pause" || words[1] == "resume":
			Host.Pause(words[1] == "pause");
			break;
		case "alert":
			EtceteraAndroid.AnswerAlert(words[1]);
			break;
		case "show":
			Show();
			return true;
		case "quit":
			return false;
		default:
			Console.WriteLine("[host] unknown command " + words[0]);
			return true;
		}
		Host.Step(Frame);
		return !Host.QuitRequested;
	}

	public static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			throw new ArgumentException("no active object " + name);
		}
		return go;
	}

	// SendMessage with the argument turned into what the method takes: a string first, else an object's
	// component, a value or an enum.
	private static void Send(GameObject target, string method, string arg)
	{
		if (arg == null)
		{
			target.SendMessage(method);
			return;
		}
		Type taken = null;
		foreach (var (b, m) in Methods(target, method, 1))
		{
			if (taken != typeof(string))
			{
				taken = m.GetParameters()[0].ParameterType;
			}
		}
		target.SendMessage(method, taken == null ? arg : Value(arg, taken));
	}

	// `send object method arg arg..`: the method of that name taking as many arguments, on the first of the
	// object's behaviours that has it, called with each argument turned into its parameter's type.
	private static void Call(GameObject target, string method, string[] words)
	{
		foreach (var (b, m) in Methods(target, method, words.Length - 3))
		{
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				args[i] = Value(words[i + 3], parameters[i].ParameterType);
			}
			m.Invoke(b, args);
			return;
		}
		throw new ArgumentException(target.name + " has no " + method + " taking " + (words.Length - 3) + " arguments");
	}

	// The methods of that name taking count arguments, on each of the object's own behaviours.
	private static IEnumerable<(MonoBehaviour, MethodInfo)> Methods(GameObject target, string method, int count)
	{
		foreach (MonoBehaviour b in target.GetComponentsInChildren<MonoBehaviour>(true))
		{
			foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (b.gameObject == target && m.Name == method && m.GetParameters().Length == count)
				{
					yield return (b, m);
				}
			}
		}
	}

	// `set Type.member value`: a static member, or one of the live (or singleton) object of that type.
	private static void Set(string path, string text)
	{
		int dot = path.LastIndexOf('.');
		string typeName = path.Substring(0, dot);
		Type type = typeof(GameManager).Assembly.GetType(typeName) ?? typeof(Host).Assembly.GetType(typeName) ?? typeof(Host).Assembly.GetType("UnityEngine." + typeName);
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		FieldInfo field = type.GetField(path.Substring(dot + 1), flags);
		PropertyInfo property = type.GetProperty(path.Substring(dot + 1), flags);
		bool isStatic = field != null ? field.IsStatic : property.GetSetMethod(true).IsStatic;
		PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		object target = isStatic ? null : instance != null ? instance.GetValue(null) : UnityEngine.Object.FindObjectOfType(type);
		if (field != null)
		{
			field.SetValue(target, Value(text, field.FieldType));
		}
		else
		{
			property.SetValue(target, Value(text, property.PropertyType));
		}
	}

	// A value of type from its text: an object's component by the object's name, `x,y` for a Vector2.
	private static object Value(string text, Type type)
	{
		if (typeof(Component).IsAssignableFrom(type))
		{
			return Find(text).GetComponent(type);
		}
		string[] xy = text.Split(',');
		if (type == typeof(Vector2) && xy.Length == 2)
		{
			return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}
		if (type.IsArray)
		{
			string[] items = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			Array array = Array.CreateInstance(type.GetElementType(), items.Length);
			for (int i = 0; i < items.Length; i++)
			{
				array.SetValue(Value(items[i], type.GetElementType()), i);
			}
			return array;
		}
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// The scene, each state machine's current state, each active view, what is on screen (labels, sprites,
	// checkboxes, sliders), what the magnet aims at and each AudioSource playing.
	private static void Show()
	{
		Console.WriteLine("[scene] " + Application.loadedLevelName);
		Lines<FiniteStateMachine>("state", fsm => true, fsm => fsm.CurrentState != null ? fsm.CurrentState.name : "none");
		Lines<GUIView>("view", view => view.enabled, null);
		Lines<UILabel>("label", label => label.enabled && label.alpha > 0, label => label.text);
		Lines<UISprite>("sprite", sprite => sprite.enabled && sprite.alpha > 0 && sprite.transform.localScale.x > 0, sprite => sprite.spriteName);
		Lines<UICheckbox>("checkbox", box => box.enabled, box => box.isChecked ? "checked" : "unchecked");
		Lines<UICodeCheckbox>("checkbox", box => box.enabled, box => box.FilledSprite.alpha > 0 ? "checked" : "unchecked");
		Lines<UISlider>("slider", slider => slider.enabled, slider => slider.sliderValue);
		Lines<LookAtTarget>("aim", part => part.Target != null, part => part.Target.name);
		Lines<AudioSource>("audio", source => source.isPlaying, source => source.clip.name + ", volume " + source.volume.ToString(CultureInfo.InvariantCulture));
	}

	// `[kind] object: what` for each component of type T on an active object that shows.
	private static void Lines<T>(string kind, Func<T, bool> shows, Func<T, object> what) where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType(typeof(T)))
		{
			if (shows(c))
			{
				Console.WriteLine("[" + kind + "] " + c.name + (what == null ? "" : ": " + Convert.ToString(what(c), CultureInfo.InvariantCulture)));
			}
		}
	}
}
