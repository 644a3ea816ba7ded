using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Shell
{
	/// <summary>
	/// An asset that lists the objects of a kind alive at run time; each is held once.
	/// </summary>
	public class RuntimeSet<T> : ScriptableObject, IEnumerable<T>
	{
		readonly List<T> m_Items = new List<T>();

		public void Add(T item)
		{
			if (!m_Items.Contains(item))
			{
				m_Items.Add(item);
			}
		}

		public void Remove(T item)
		{
			m_Items.Remove(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
