using UnityEngine;

namespace Shell
{
	public class SimpleBehaviour : MonoBehaviour
	{
		/// <summary>
		/// The object's Animator, or null when it has none.
		/// </summary>
		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}
	}
}
