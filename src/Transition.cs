using UnityEngine.SceneManagement;

public static class Transition
{
	/// <summary>
	/// Loads the scene in place of the current one.
	/// </summary>
	public static void ChangeTo(string scene)
	{
		SceneManager.LoadScene(scene);
	}
}
