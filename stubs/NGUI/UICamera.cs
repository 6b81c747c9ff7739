// Stand-in for NGUI: the event camera; the host's presses and clicks reach objects through it.
using System;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;

	// Holds or releases mouse button 0 and sends OnPress(pressed) to target, or to fallThrough when target is null.
	public static bool Press(GameObject target, bool pressed)
	{
		Input.SetMouseButton(0, pressed);
		return Send(target != null ? target : fallThrough, "OnPress", pressed);
	}

	public static bool Click(GameObject target)
	{
		return Send(target, "OnClick", null);
	}

	// As NGUI does, an object that is hidden or has no receiver is passed over quietly; false then.
	static bool Send(GameObject go, string message, object arg)
	{
		if (go == null || !go.activeInHierarchy || !Receives(go, message)) return false;
		go.SendMessage(message, arg);
		return true;
	}

	static bool Receives(GameObject go, string message)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
		{
			if (b.gameObject != go) continue;
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				if (Array.Exists(t.GetMethods(flags), m => m.Name == message)) return true;
		}
		return false;
	}
}
