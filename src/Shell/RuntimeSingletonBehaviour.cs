using UnityEngine;

namespace Shell
{
	/// <summary>
	/// Instance is the live T of the loaded scenes.
	/// </summary>
	public class RuntimeSingletonBehaviour<T> : MonoBehaviour where T : RuntimeSingletonBehaviour<T>
	{
		static T m_Instance;

		public static T Instance
		{
			get
			{
				// Looked up again once the cached one is destroyed, e.g. after a scene change.
				if (!m_Instance)
				{
					m_Instance = FindObjectOfType<T>();
				}
				return m_Instance;
			}
		}
	}
}
