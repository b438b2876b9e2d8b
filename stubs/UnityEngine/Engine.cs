// A stand-in for Unity, not Unity: the engine's own part, which the host drives. It keeps the scene's
// objects, runs the player loop a frame at a time (60 frames a second of game time), steps the
// coroutines and loads the scenes that the host registered by build index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		/// <summary>The host runs the game as a release build unless it sets this.</summary>
		public static bool DevelopmentBuild;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();
		static int frame;
		static float time;

		class Routine
		{
			public IEnumerator body;
			public int frame;
			public float until;
		}

		/// <summary>Drops the scene's objects and coroutines and lays out the scene of that build index.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Objects.Clear();
			routines.Clear();
			Scenes[sceneBuildIndex]();
		}

		/// <summary>The key reads as down in the next frame only.</summary>
		public static void Press(KeyCode key) => pressed.Add(key);

		public static T Find<T>() where T : class
		{
			foreach (var gameObject in Objects)
				if (gameObject.activeSelf && gameObject.GetComponent<T>() is T found)
					return found;
			return null;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			time += FrameTime * Time.timeScale;
			keysDown.Clear();
			keysDown.UnionWith(pressed);
			pressed.Clear();
			var scene = Objects.ToArray();
			foreach (var behaviour in Behaviours(scene).Where(b => !b.awoken)) {
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			foreach (var behaviour in Behaviours(scene).Where(b => b.enabled && !b.started)) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (var behaviour in Behaviours(scene).Where(b => b.enabled && b.started))
				Call(behaviour, "Update");
			foreach (var routine in routines.ToArray())
				if (routine.frame < frame && routine.until <= time)
					Step(routine);
			foreach (var load in loads.ToArray()) {
				load.progress = 0.9f;
				if (load.allowSceneActivation) {
					loads.Remove(load);
					LoadScene(load.sceneBuildIndex);
					load.isDone = true;
				}
			}
		}

		internal static void StartCoroutine(IEnumerator body)
		{
			var routine = new Routine { body = body };
			routines.Add(routine);
			Step(routine);
		}

		/// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.</summary>
		static void Step(Routine routine)
		{
			if (!routine.body.MoveNext()) {
				routines.Remove(routine);
				return;
			}
			routine.frame = frame;
			routine.until = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject[] scene) =>
			scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>());

		static void Call(MonoBehaviour behaviour, string message) =>
			behaviour.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
	}
}
