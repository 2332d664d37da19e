// Stand-in for the Unity engine, with its own frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;

	/// <summary>
	/// Only unparents the object and drops it from the scene list; Unity's DestroyImmediate also
	/// destroys its children and components.
	/// </summary>
	public static void DestroyImmediate(GameObject target)
	{
		target.transform.SetParent(null);
		Engine.objects.Remove(target);
	}
}

public class GameObject : Object
{
	internal List<Component> components = new();
	public Transform transform;
	public bool activeSelf = true;
	public GameObject gameObject => this;
	public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public void SetActive(bool value) => activeSelf = value;

	public void SendMessage(string method, object value)
	{
		// Unity sends none to an inactive object.
		if(activeInHierarchy)
			Engine.Call(components, method, value);
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

	public T AddComponent<T>() where T : Component, new()
	{
		var component = new T { gameObject = this };
		components.Add(component);
		return component;
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
}

public class Transform : Component
{
	public Vector3 position;
	public Quaternion rotation;
	public Transform parent;
	List<Transform> children = new();
	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];

	public void SetParent(Transform value)
	{
		parent?.children.Remove(this);
		parent = value;
		value?.children.Add(this);
	}
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	public void Invoke(string method, float seconds) => Engine.invokes.Add((this, method, Time.time + seconds));
	/// <summary>
	/// Runs the routine only up to its first yield, unlike Unity, which resumes it on later frames.
	/// </summary>
	public void StartCoroutine(IEnumerator routine) => routine.MoveNext();
}

public enum RigidbodyConstraints { None, FreezeAll }

public class Rigidbody : Component
{
	public RigidbodyConstraints constraints;
	public bool isKinematic;
}

public class Collider : Component { }

public class AudioClip : Object { }

public class AsyncOperation { }

public class AudioSource : Behaviour
{
	public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
}

public static class Time
{
	public static float timeScale = 1, deltaTime, time;
}

public static class PlayerPrefs
{
	static Dictionary<string, int> values = new();
	public static int GetInt(string key) => values.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => values[key] = value;
}

/// <summary>The stand-in's own part: frames and fresh scenes.</summary>
public static class Engine
{
	public static string sceneAsked;
	internal static List<GameObject> objects = new();
	internal static List<(MonoBehaviour target, string method, float due)> invokes = new();
	static int frames;
	public static IEnumerable<GameObject> Active => objects.Where(o => o.activeInHierarchy);
	static IEnumerable<MonoBehaviour> Behaviours => Active.SelectMany(o => o.components).OfType<MonoBehaviour>();

	public static void NewScene()
	{
		objects.Clear();
		invokes.Clear();
		frames = 0;
		sceneAsked = null;
	}

	public static void Frame(float seconds)
	{
		// Awake and Start run only on the first frame, and only for behaviours active then; Unity
		// also calls them when an object first becomes active later.
		if(frames++ == 0) {
			Call(Behaviours, "Awake");
			Call(Behaviours, "Start");
		}
		Time.deltaTime = seconds * Time.timeScale;
		Time.time += Time.deltaTime;
		Call(Behaviours.Where(b => b.enabled), "Update");
		foreach(var invoke in invokes.Where(i => i.due <= Time.time).ToList()) {
			invokes.Remove(invoke);
			Call(new[] { invoke.target }, invoke.method);
		}
	}

	internal static void Call(IEnumerable<Component> targets, string method, params object[] args)
	{
		foreach(var target in targets)
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
	}
}
