using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the host and the scene data do for a test: a fresh scene, frames, serialized fields.
/// </summary>
static class Host
{
	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Time.timeScale = 1;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	// Sets a serialized field as the scene data would.
	public static void Set(object target, string field, object value)
	{
		FieldInfo info;
		for (var type = target.GetType(); (info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null; type = type.BaseType)
		{
		}
		info.SetValue(target, value);
	}

	// The analytics lines printed while the action runs.
	public static string Analytics(Action action)
	{
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
