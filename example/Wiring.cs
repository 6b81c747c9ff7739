using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds scene objects as a Unity scene holds them: made asleep, wired, then woken in the order made,
// so that Awake and OnEnable see their fields set.
public static class Wiring
{
	private static readonly List<GameObject> roots = new List<GameObject>();

	// A new object with component T, at the scene's top or under parent.
	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Add(name, parent).AddComponent<T>();
	}

	public static GameObject Add(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			roots.Add(go);
		}
		else
		{
			go.transform.parent = parent;
		}
		return go;
	}

	public static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Host.Prefab(go);
		return go;
	}

	public static Animation Animation(string name, Transform parent, params string[] clips)
	{
		Animation animation = Add<Animation>(name, parent);
		foreach (string clip in clips)
		{
			animation.AddClip(clip, 1);
		}
		return animation;
	}

	// Fills each public field of c that is still empty with a new child object of its type (three for an
	// array), and those children's fields in turn. States, views, levels and singletons are wired by hand.
	public static void Fill(Component c)
	{
		foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			object value = field.GetValue(c);
			if (!Fillable(type) || (value != null && !(value is Array array && array.Length == 0)))
			{
				continue;
			}
			if (field.FieldType.IsArray)
			{
				Array items = Array.CreateInstance(type, 3);
				for (int i = 0; i < items.Length; i++)
				{
					items.SetValue(Make(type, field.Name + i, c.transform), i);
				}
				field.SetValue(c, items);
			}
			else
			{
				field.SetValue(c, Make(type, field.Name, c.transform));
			}
		}
	}

	private static bool Fillable(Type type)
	{
		return type == typeof(GameObject) || type == typeof(AudioClip) || (typeof(Component).IsAssignableFrom(type)
			&& !typeof(State).IsAssignableFrom(type) && !typeof(GUIView).IsAssignableFrom(type) && type != typeof(FiniteStateMachine)
			&& type != typeof(Level) && type != typeof(UILevelButton) && !type.BaseType.IsGenericType);
	}

	private static object Make(Type type, string name, Transform parent)
	{
		if (type == typeof(AudioClip))
		{
			return new AudioClip(name, 1);
		}
		GameObject go = Add(name, parent);
		if (type == typeof(GameObject))
		{
			return go;
		}
		if (type == typeof(Transform))
		{
			return go.transform;
		}
		Component made = go.AddComponent(type == typeof(UITweener) ? typeof(TweenAlpha) : type == typeof(UIWidget) ? typeof(UISprite) : type == typeof(Collider) ? typeof(BoxCollider) : type);
		// tweens wait to be played, as a scene's do
		if (made is UITweener tween)
		{
			tween.enabled = false;
		}
		Fill(made);
		return made;
	}

	// Fills the objects made since the last call, then wakes them in the order made.
	public static void Wake()
	{
		foreach (GameObject go in roots)
		{
			foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				Fill(c);
			}
		}
		foreach (GameObject go in roots)
		{
			go.SetActive(true);
		}
		roots.Clear();
	}
}
