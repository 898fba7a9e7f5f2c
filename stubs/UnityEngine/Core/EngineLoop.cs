// Stand-in for the Unity engine: the frame loop the start drives (one call, one frame of fixed length), and the list of live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Fixed frame length, so every run repeats exactly.</summary>
		public const float FrameLength = 1f / 30f;

		internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		static readonly List<Object> s_pendingDestroys = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_delayedDestroys = new List<KeyValuePair<Object, double>>();
		static bool s_quitRequested;
		static bool s_quit;

		/// <summary>Raised at the end of each frame, after the end-of-frame coroutines (stand-ins clear per-frame input here).</summary>
		internal static event Action EndOfFrame;

		public static bool QuitRequested { get { return s_quitRequested; } }

		/// <summary>The hook behind Application.Quit().</summary>
		public static void RequestQuit() { s_quitRequested = true; }

		/// <summary>Live scene objects (prefab assets excluded).</summary>
		public static IEnumerable<GameObject> AllGameObjects { get { return SceneGameObjects(); } }

		internal static GameObject[] SceneGameObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject gameObject in s_gameObjects)
			{
				if (!gameObject.m_destroyed && !gameObject.transform.root.gameObject.m_isPrefab)
					result.Add(gameObject);
			}
			return result.ToArray();
		}

		/// <summary>A prefab asset: an object outside the scene that never wakes; Instantiate makes live copies of it.</summary>
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			GameObject prefab = new GameObject(name);
			prefab.m_isPrefab = true;
			foreach (Type type in components)
				prefab.AddComponent(type);
			return prefab;
		}

		/// <summary>
		/// One frame: time advance, FixedUpdate(s), Start, Update, Invoke timers, coroutines, LateUpdate, end-of-frame yields,
		/// destroys. Once quit was asked, the frame ends by sending OnApplicationQuit, and no frame runs after it.
		/// </summary>
		public static void RunFrame()
		{
			if (s_quit)
				return;
			Time.s_frameCount++;
			Time.s_unscaledDeltaTime = FrameLength;
			Time.s_unscaledTime += FrameLength;
			float deltaTime = FrameLength * Time.s_timeScale;
			Time.s_deltaTime = deltaTime;
			Time.s_time += deltaTime;

			float fixedDeltaTime = Time.s_fixedDeltaTime;
			if (fixedDeltaTime > 0f)
			{
				while (Time.s_fixedTime + fixedDeltaTime <= Time.s_time)
				{
					Time.s_fixedTime += fixedDeltaTime;
					Time.s_deltaTime = fixedDeltaTime;
					Lifecycle.RunPass(Lifecycle.Pass.FixedUpdate);
					Coroutine.RunPass(Coroutine.Wait.FixedUpdate);
				}
				Time.s_deltaTime = deltaTime;
			}

			Lifecycle.RunPass(Lifecycle.Pass.Update);
			Invoker.RunDue();
			Coroutine.RunPass(Coroutine.Wait.NextFrame);
			Lifecycle.RunPass(Lifecycle.Pass.LateUpdate);
			Coroutine.RunPass(Coroutine.Wait.EndOfFrame);
			if (EndOfFrame != null)
				EndOfFrame();
			ProcessDestroys();
			if (s_quitRequested)
				SendApplicationQuit();
		}

		/// <summary>OnApplicationQuit to every awake script on an active object, as the application ends.</summary>
		static void SendApplicationQuit()
		{
			s_quit = true;
			foreach (Component component in s_components.ToArray())
			{
				if (!(component is MonoBehaviour) || !component.m_awoken || component.IsDestroyed || !component.gameObject.activeInHierarchy)
					continue;
				System.Reflection.MethodInfo method = Lifecycle.FindMessageMethod(component.GetType(), "OnApplicationQuit", null);
				if (method != null)
					Lifecycle.Call(component, method, null);
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				RunFrame();
		}

		/// <summary>Destroys every object, clears all state and puts time back to 0 (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in s_gameObjects.ToArray())
			{
				if (gameObject.transform.parent == null)
					Lifecycle.DestroyNow(gameObject);
			}
			s_gameObjects.Clear();
			s_components.Clear();
			s_pendingDestroys.Clear();
			s_delayedDestroys.Clear();
			Coroutine.Clear();
			Invoker.Clear();
			Time.Reset();
			s_quitRequested = false;
			s_quit = false;
		}

		// ---- bookkeeping ----

		internal static void Register(GameObject gameObject) { s_gameObjects.Add(gameObject); }
		internal static void Unregister(GameObject gameObject) { s_gameObjects.Remove(gameObject); }
		internal static void RegisterComponent(Component component) { s_components.Add(component); }
		internal static void UnregisterComponent(Component component) { s_components.Remove(component); }

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f)
				s_delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + delay));
			else if (!s_pendingDestroys.Contains(obj))
				s_pendingDestroys.Add(obj);
		}

		internal static void DestroyNow(Object obj) { Lifecycle.DestroyNow(obj); }

		static void ProcessDestroys()
		{
			for (int i = 0; i < s_delayedDestroys.Count; i++)
			{
				if (s_delayedDestroys[i].Value <= Time.s_time)
				{
					ScheduleDestroy(s_delayedDestroys[i].Key, 0f);
					s_delayedDestroys.RemoveAt(i--);
				}
			}
			while (s_pendingDestroys.Count > 0)
			{
				Object obj = s_pendingDestroys[0];
				s_pendingDestroys.RemoveAt(0);
				Lifecycle.DestroyNow(obj);
			}
		}
	}
}
