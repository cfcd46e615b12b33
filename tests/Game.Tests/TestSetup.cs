using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, as Unity is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts with a fresh engine and an empty data folder.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Host.Reset();
		PlayerPrefs.Reload();
		UnityEngine.Random.InitState(1);
	}

	public virtual void Dispose()
	{
		Host.Reset();
		Directory.Delete(dataDir, true);
	}
}
