// Stand-in for the Unity engine: scene loading through the host's build list.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
		public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(Host.SceneAt(sceneBuildIndex) ?? "#" + sceneBuildIndex);
		public static Scene GetActiveScene() => new Scene { name = Host.sceneName, buildIndex = Host.sceneIndex };
	}
}
