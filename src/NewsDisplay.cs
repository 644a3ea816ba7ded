using UnityEngine;

/// <summary>
/// The news panel.
/// </summary>
public class NewsDisplay : MonoBehaviour
{
	/// <summary>
	/// Hides the news panel if one shows.
	/// </summary>
	public static void Hide()
	{
		foreach (var display in FindObjectsOfType<NewsDisplay>())
		{
			display.gameObject.SetActive(false);
		}
	}
}
