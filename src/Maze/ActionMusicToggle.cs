/*
 * Shows and flips a music mute state, treating master volume below half the default as muted.
 * Start picks the icon, and ToggleMute swaps the volume, the icon and an analytics event.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace Maze
{
	public class ActionMusicToggle : MonoBehaviour
	{
		public Image image;

		[Header("States")]
		public Sprite on;
		public Sprite off;
	
		void Start()
		{
			var mastervolume = Sonorize2D.masterVolume;
			var defaultmastervolume = Sonorize2D.defaultMasterVolume;

			if (mastervolume < defaultmastervolume * .5f)
			{
				image.sprite = off;
			}else
			{
				image.sprite = on;
			}
		}

		public void ToggleMute()
		{
			var mastervolume = Sonorize2D.masterVolume;
			var defaultmastervolume = Sonorize2D.defaultMasterVolume;

			// This is the same cutoff as Start: a default of 1.0 gives 0.5, and any lower volume
			// is restored to the full default.
			if (mastervolume < defaultmastervolume * .5f)
			{
				Sonorize2D.masterVolume = defaultmastervolume;
				image.sprite = on;
				AnalyticsEvent.Custom("music_on");
			}else
			{
				Sonorize2D.masterVolume = Sonorize2D.mutedVolume;
				image.sprite = off;
				AnalyticsEvent.Custom("music_off");
			}
		}
	}
}
