using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shell
{
	/// <summary>
	/// An event asset shared between scenes; Raise calls every registered listener.
	/// </summary>
	[CreateAssetMenu]
	public class GameEvent : ScriptableObject
	{
		readonly List<Action> m_Listeners = new List<Action>();

		public void RegisterListener(Action listener)
		{
			m_Listeners.Add(listener);
		}

		public void UnregisterListener(Action listener)
		{
			m_Listeners.Remove(listener);
		}

		public void Raise()
		{
			// Backwards, so a listener may unregister itself while it is called.
			for (int i = m_Listeners.Count - 1; i >= 0; i--)
			{
				m_Listeners[i]();
			}
		}
	}
}
