/*
 * Bit flags naming editor and play modes; All combines both.
 */
using UnityEngine;

[System.Flags]
public enum NotEditableIn
{
    EditorMode = 0x1,
    PlayMode   = 0x2,
    All        = EditorMode | PlayMode
}
