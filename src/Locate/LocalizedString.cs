using UnityEngine;

namespace Locate
{
	/// <summary>
	/// A key of the string table; Value is the key's text.
	/// </summary>
	[System.Serializable]
	public class LocalizedString
	{
		[SerializeField] string m_Key;

		public LocalizedString(string key)
		{
			m_Key = key;
		}

		public string Value
		{
			get { return Resources.Load<StringTable>("String Table").GetText(m_Key); }
		}
	}
}
