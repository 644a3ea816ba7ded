using System.Collections.Generic;

/// <summary>
/// What the player did in each level, and the checkpoint, the level to go on from; both are kept
/// for the session.
/// </summary>
public static class LevelDataHelper
{
	static readonly Dictionary<string, LevelData> m_Levels = new Dictionary<string, LevelData>();
	static string m_Checkpoint;

	public static LevelData GetLevelDataByName(string level)
	{
		LevelData data;
		if (!m_Levels.TryGetValue(level, out data))
		{
			data = m_Levels[level] = new LevelData();
		}
		return data;
	}

	/// <summary>
	/// Null when there is no checkpoint.
	/// </summary>
	public static string GetCheckpoint()
	{
		return m_Checkpoint;
	}

	public static void SetCheckpoint(string level)
	{
		m_Checkpoint = level;
	}

	public static void ClearCheckpoint()
	{
		m_Checkpoint = null;
	}
}

public class LevelData
{
	public bool played;
	public bool unlocked;
	public bool complete;
}
