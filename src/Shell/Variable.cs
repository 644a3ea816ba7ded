using UnityEngine;

namespace Shell
{
	/// <summary>
	/// A value kept in an asset, so scenes and components share it.
	/// </summary>
	public class Variable<T> : ScriptableObject
	{
		public T Value;
	}
}
