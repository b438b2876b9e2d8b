// A stand-in for Unity, not Unity: the part of UnityEngine.SceneManagement that the game's scripts call.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Progress stops at 0.9 until allowSceneActivation; the next frame after it then loads the scene.</summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			var load = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
			Engine.loads.Add(load);
			return load;
		}
	}
}
