using Dravarex.Mobile;
using UnityEngine;

/// <summary>
/// The credits menu shown once a pack is finished.
/// </summary>
public class EndMenu : MonoBehaviour
{
	/// <summary>
	/// The pack whose last level led here.
	/// </summary>
	public static PackageData PlayedPack { get; set; }
}
