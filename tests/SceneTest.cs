using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh with its own save folder, runs the example's scenes through
/// the host's commands, and fails if a script threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly StringWriter Out = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string dir = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Console.SetOut(Out);
	}

	protected static PlayerDataManagerScript PData { get { return PlayerDataManagerScript.Instance; } }

	// Starts (or, with the save kept, restarts) the game at a scene.
	protected void Start(string scene)
	{
		Engine.Reset();
		Application.persistentDataPath = dir;
		Host.Start(scene);
	}

	protected void Do(params string[] commands)
	{
		foreach (string c in commands) Host.Command(c);
	}

	// The active object of that name, the topmost where there are several.
	protected static GameObject Find(string name)
	{
		return Engine.SceneObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	protected static string Text(string name)
	{
		GameObject go = Find(name);
		return go == null ? null : go.GetComponent<TextMeshProUGUI>().text;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Assert.Empty(Engine.Exceptions);
	}
}
