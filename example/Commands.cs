using System;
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
		foreach (MonoBehaviour b in target.GetComponentsInChildren<MonoBehaviour>(true))
		{
			foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (b.gameObject == target && m.Name == method && m.GetParameters().Length == 1 && taken != typeof(string))
				{
					taken = m.GetParameters()[0].ParameterType;
				}
			}
		}
		target.SendMessage(method, taken == null || taken == typeof(string) ? arg : typeof(Component).IsAssignableFrom(taken) ? Find(arg).GetComponent(taken) : Value(arg, taken));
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

	private static object Value(string text, Type type)
	{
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

	// The scene, each state machine's current state and the text of every label on screen.
	private static void Show()
	{
		Console.WriteLine("[scene] " + Application.loadedLevelName);
		foreach (FiniteStateMachine fsm in UnityEngine.Object.FindObjectsOfType(typeof(FiniteStateMachine)))
		{
			Console.WriteLine("[state] " + fsm.name + ": " + (fsm.CurrentState != null ? fsm.CurrentState.name : "none"));
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			if (label.enabled && label.alpha > 0)
			{
				Console.WriteLine("[label] " + label.name + ": " + label.text);
			}
		}
	}
}
