/*
 * Restarts this object's own scene through the parent's optional confirm-and-change flow. It then
 * logs a replay or restart event depending on Gameover.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Shell;

namespace Maze
{
	public class ActionRestartScene : ActionChangeScene
	{
		[Header("Misc")]
		public BoolReference Gameover = new BoolReference(false);

		public override void ChangeScene()
		{
			// Set before the base call, because the base reads m_Scene when it starts the
			// transition.
			m_Scene = gameObject.scene.name;
			base.ChangeScene();

			if (Gameover)
			{
				AnalyticsEvent.Custom("replay", new System.Collections.Generic.Dictionary<string, object>{
					{"level_name", SceneManager.GetActiveScene().name}
				});
			}else
			{
				AnalyticsEvent.Custom("restart", new System.Collections.Generic.Dictionary<string, object>{
					{"level_name", SceneManager.GetActiveScene().name}
				});
			}
		}
	}
}
