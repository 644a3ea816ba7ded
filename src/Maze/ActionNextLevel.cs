/*
 * Advances to the next scene of the current level pack. After the pack's last level, it records a
 * pack-finished event and goes to the credits scene.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Maze
{
	public class ActionNextLevel : MonoBehaviour
	{
		/// <summary>
		/// Blocks repeat Next calls until the component is re-enabled, so a double press starts
		/// only one transition.
		/// </summary>
		private bool ignore;
		public string CreditsScene = "End";

		void OnEnable()
		{
			ignore = false;
		}

		public void Next()
		{
			if(ignore)
			{
				return;
			}
			
			ignore = true;
			NewsDisplay.Hide();

			Debug.Log("[DEBUG] [NEXT] Next level");

			var activeScene = SceneManager.GetActiveScene();
			var packageData = PackageDataHelper.GetPackageDataByLevel(activeScene.name);
			var levelCount = packageData.sceneCount;
			// For example, the level at index 4 in a 5-scene pack gives 5, which is not below the
			// count, so the pack ends.
			var nextLevelIndex = packageData.FindLevelIndex(activeScene.name) + 1;
					
			if (nextLevelIndex < levelCount)
			{
				var nextScene = packageData.GetScene(nextLevelIndex);
				Transition.ChangeTo(nextScene.name);
			}
			else
			{
				AnalyticsEvent.Custom("pack_finished", new System.Collections.Generic.Dictionary<string, object>{
					{"pack_id", packageData.name}
				});
				ExitToCredits();
			}
		}

		public void ExitToCredits()
		{
			EndMenu.PlayedPack = PackageDataHelper.GetPackageDataByLevel(SceneManager.GetActiveScene().name);

			NewsDisplay.Hide();
			// Restores normal time scale before leaving, in case play was paused or slowed.
			Time.timeScale = 1;
			Transition.ChangeTo(CreditsScene);
		}
	}
}
