// Stand-in for Unity's UnityEngine.SceneManagement (scenes are built by the host through Engine.SceneBuilder).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

		// The switch happens at the end of the frame (held while allowSceneActivation is false).
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation { scene = sceneName };
			Engine.pendingScene = op;
			return op;
		}
	}
}
