/*
 * Calls to either static method are kept only when UNITY_EDITOR is defined, so other builds drop
 * the call and its arguments.
 */
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

using UnityEngine;

public class LogicLogger : MonoBehaviour {
    [Conditional("UNITY_EDITOR")]
    public static void RegisterAction(string name, Action<string[]> action) {}
    
    [Conditional("UNITY_EDITOR")]
    public static void Log(string action, params object[] args) {}
}
