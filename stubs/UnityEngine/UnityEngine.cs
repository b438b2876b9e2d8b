// A stand-in for Unity, not Unity: the parts of UnityEngine that the game's scripts call, and no more.
// Objects have no parents here, so an object's activeInHierarchy is its own active flag.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

	public class GameObject
	{
		public string name;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		/// <summary>
		/// This only sets the flag. Unity also runs Awake, OnEnable or OnDisable on the object's
		/// scripts at once; here Awake waits for the next Engine.Frame.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (var component in components)
				if (component is T found)
					return found;
			return default;
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component { public Vector3 position; }
	public class RectTransform : Transform { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	/// <summary>An orthographic camera; the first active one is the main camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main => Engine.Find<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float height = 2f * orthographicSize, width = height * Screen.width / Screen.height;
			var centre = transform.position;
			return new Vector3(centre.x + (point.x / Screen.width - 0.5f) * width, centre.y + (point.y / Screen.height - 0.5f) * height, centre.z + point.z);
		}
	}

	public static class Screen { public static int width = 1280, height = 720; }
	public static class Time { public static float timeScale = 1f; }
	public enum KeyCode { D }
	public static class Debug { public static bool isDebugBuild => Engine.DevelopmentBuild; }
	public static class Input { public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key); }

	/// <summary>Saved ints, kept in memory for the run; an unset key reads 0.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public class Sprite { public string name; }
	public class AudioClip { public string name; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called. In Unity it turns false by itself once a clip
		/// that does not loop ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal int sceneBuildIndex;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}
}
