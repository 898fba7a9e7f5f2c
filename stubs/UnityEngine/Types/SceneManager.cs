// Stand-in for the Unity engine: UnityEngine.SceneManagement (one scene, the start builds it; a load request is recorded).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public static class SceneManager
	{
		// Each scene the game asked to load, in order.
		public static readonly List<string> LoadRequests = new List<string>();

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadRequests.Add(sceneName); }
	}
}
