// Stand-in for the Unity engine: UnityEngine.SceneManagement (one scene, the start builds it; a load request is recorded).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		string m_name;
		int m_buildIndex;

		internal Scene(string name, int buildIndex) { m_name = name; m_buildIndex = buildIndex; }

		public string name { get { return m_name; } }
		public int buildIndex { get { return m_buildIndex; } }
		public bool isLoaded { get { return m_name != null; } }
		public bool IsValid() { return m_name != null; }
	}

	public static class SceneManager
	{
		static Scene s_active = new Scene("Main", 0);

		// Each scene the game asked to load, in order.
		public static readonly List<string> LoadRequests = new List<string>();

		public static int sceneCount { get { return 1; } }

		public static Scene GetActiveScene() { return s_active; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadRequests.Add(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { LoadRequests.Add(sceneBuildIndex.ToString()); }
	}
}
