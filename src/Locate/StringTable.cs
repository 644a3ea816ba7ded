using System.Collections.Generic;
using UnityEngine;

namespace Locate
{
	/// <summary>
	/// The game's texts by key, shipped as Resources/String Table.
	/// </summary>
	public class StringTable : ScriptableObject
	{
		[System.Serializable]
		public class Entry
		{
			public string Key;
			public string Text;
		}

		public List<Entry> Entries = new List<Entry>();

		/// <summary>
		/// A key without an entry shows as itself.
		/// </summary>
		public string GetText(string key)
		{
			var entry = Entries.Find(x => x.Key == key);
			return entry != null ? entry.Text : key;
		}
	}
}
