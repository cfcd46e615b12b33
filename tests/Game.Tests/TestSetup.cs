using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, as Unity is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts with a fresh engine and an empty data folder, and keeps the Debug.Log lines.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> log = new List<string>();
	readonly Action<string> console = Debug.output;

	protected GameTest()
	{
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Host.Reset();
		PlayerPrefs.Reload();
		UnityEngine.Random.InitState(1);
		Debug.output = log.Add;
	}

	protected void NoExceptions() => Assert.DoesNotContain(log, l => l.StartsWith("Exception:"));

	public virtual void Dispose()
	{
		Debug.output = console;
		Host.Reset();
		Directory.Delete(dataDir, true);
	}
}

/// <summary>A test that starts the example and types commands into it, as a player does.</summary>
public abstract class TypedGameTest : GameTest
{
	protected TypedGameTest() => Program.Boot();

	/// <summary>Types the commands; fails on one the example refuses or a script that throws.</summary>
	protected string Type(params string[] lines)
	{
		string output = string.Concat(lines.Select(Program.Execute));
		foreach (string refusal in new[] { "no object", "not shown", "no public method", "takes no click", "usage:", "unknown command" })
			Assert.DoesNotContain(refusal, output);
		NoExceptions();
		return output;
	}
}
