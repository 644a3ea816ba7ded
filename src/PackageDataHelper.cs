using Dravarex.Mobile;
using UnityEngine;

/// <summary>
/// Finds the packs shipped under Resources/Packages and the order of their levels.
/// </summary>
public static class PackageDataHelper
{
	/// <summary>
	/// The pack holding the level, or null when none does.
	/// </summary>
	public static PackageData GetPackageDataByLevel(string level)
	{
		foreach (var pack in Resources.LoadAll<PackageData>("Packages"))
		{
			if (pack.FindLevelIndex(level) >= 0)
			{
				return pack;
			}
		}
		return null;
	}

	/// <summary>
	/// The level after this one in its pack; false on a pack's last level.
	/// </summary>
	public static bool GetNextLevel(string level, out string next)
	{
		var pack = GetPackageDataByLevel(level);
		var index = pack ? pack.FindLevelIndex(level) + 1 : 0;
		next = pack && index < pack.sceneCount ? pack.GetScene(index).name : null;
		return next != null;
	}
}
