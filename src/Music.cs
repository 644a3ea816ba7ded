using UnityEngine;

/// <summary>
/// The background music: one object, started by the first level and kept across scenes. No clip
/// ships with these scripts, so it stands for the music without sound.
/// </summary>
public class Music : MonoBehaviour
{
	static Music m_Instance;

	public static void BeginPlay()
	{
		if (m_Instance)
		{
			return;
		}

		var go = new GameObject("Music");
		m_Instance = go.AddComponent<Music>();
		DontDestroyOnLoad(go);
	}
}
