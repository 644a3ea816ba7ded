namespace Shell
{
	/// <summary>
	/// A scene named by a pack; name is the scene's name.
	/// </summary>
	[System.Serializable]
	public class UnitySceneAsset
	{
		public string name;
	}
}
