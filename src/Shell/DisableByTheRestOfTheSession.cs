using System.Collections.Generic;
using UnityEngine;

namespace Shell
{
	/// <summary>
	/// Put on an object shown once a session, such as the title: once it has gone, its tag stays
	/// disabled for the rest of the session.
	/// </summary>
	public class DisableByTheRestOfTheSession : MonoBehaviour
	{
		static readonly HashSet<string> m_Disabled = new HashSet<string>();

		public string DisableTag = "Title";

		public static bool IsDisabled(string tag)
		{
			return m_Disabled.Contains(tag);
		}

		void OnDisable()
		{
			m_Disabled.Add(DisableTag);
		}
	}
}
