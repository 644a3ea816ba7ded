// Stand-in for DebugExtension, an editor drawing helper: it draws in the Unity editor only, and no
// editor is here, so these do nothing.
using UnityEngine;

public static class DebugExtension
{
	public static void DebugCircle(Vector3 position, Vector3 up, Color color, float radius, float duration, bool depthTest) { }
	public static void DebugPoint(Vector3 position, Color color, float scale, float duration, bool depthTest) { }
}
