using UnityEngine;

/// <summary>
/// Shows a field in the inspector without letting it be edited in the given modes.
/// </summary>
public class NotEditableAttribute : PropertyAttribute
{
	public readonly NotEditableIn Mode;

	public NotEditableAttribute(NotEditableIn mode)
	{
		Mode = mode;
	}
}
