/*
 * A bool kept in an asset; BoolReference reads its Value when set.
 */
using UnityEngine;

namespace Shell
{
	[CreateAssetMenu]
	public class BoolVariable : Variable<bool> {}
}
