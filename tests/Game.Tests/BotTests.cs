using System;
using System.Collections.Generic;
using System.Linq;
using Algorithms;
using DranoDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 15: bots find paths and shots, take their turn in the match, and the bee swarm chases.</summary>
public class BotTests : GameTest
{
	/// <summary>A 16×8 grid (1 open, 0 solid) with a floor, a pillar two cells high at x 5 and a step of the given height from x 10.</summary>
	static byte[,] Grid(int step)
	{
		var g = new byte[16, 8];
		for (int x = 0; x < 16; x++)
			for (int y = 0; y < 8; y++)
				g[x, y] = (byte)(y == 0 || (x == 5 && y <= 2) || (x >= 10 && y <= step) ? 0 : 1);
		return g;
	}

	/// <summary>Walks the path from start to end cell by cell: each leg is straight and every cell on it open.</summary>
	static void AssertWalkable(byte[,] g, List<Vector2i> path, Vector2i start, Vector2i end)
	{
		Assert.Equal((end.x, end.y), (path[0].x, path[0].y)); // from end to start: the callers reverse it
		Assert.Equal((start.x, start.y), (path.Last().x, path.Last().y));
		for (int i = 1; i < path.Count; i++)
		{
			Vector2i a = path[i - 1], b = path[i];
			Assert.True(a.x == b.x || a.y == b.y, "straight leg");
			for (int x = Math.Min(a.x, b.x); x <= Math.Max(a.x, b.x); x++)
				for (int y = Math.Min(a.y, b.y); y <= Math.Max(a.y, b.y); y++)
					Assert.True(g[x, y] == 1 && g[x, y + 1] == 1, $"cell ({x},{y}) and the one above are open");
		}
	}

	[Fact]
	public void FindPathGoesOverAnObstacleAndUpAStepWithinJumpHeightButNotBeyond()
	{
		var start = new Vector2i(1, 1);
		var end = new Vector2i(13, 3);
		byte[,] g = Grid(2);
		List<Vector2i> path = new PathFinderFast(g).FindPath(start, end, 1, 2, 3);
		Assert.NotNull(path);
		AssertWalkable(g, path, start, end);

		Assert.Null(new PathFinderFast(g).FindPath(start, end, 1, 2, 1)); // pillar and step are two high: beyond a jump of 1
		byte[,] high = Grid(4);
		Assert.Null(new PathFinderFast(high).FindPath(start, new Vector2i(13, 5), 1, 2, 3)); // a step of 4 is beyond a jump of 3
		Assert.NotNull(new PathFinderFast(high).FindPath(start, new Vector2i(13, 5), 1, 2, 4));

		var finder = new PathFinderFast(g);
		Assert.True(finder.IsGround(1, 1) && !finder.IsGround(1, 2) && finder.IsSolid(5, 2) && !finder.IsSolid(-1, 0));
	}

	/// <summary>Scene 1 with one player and one bot, the spawn sequence done and the player's turn waiting.</summary>
	World StartMatch(Action<GameLevel> changeLevel = null)
	{
		GameAssets.Load();
		GameAssets.rules.data.numberOfPlayers = 1;
		GameAssets.rules.data.numberOfBots = 1;
		GameAssets.rules.data.level = 1;
		SceneManager.RegisterScene(1, "Match", MatchScene.Build);
		SceneManager.LoadNow(1);
		changeLevel?.Invoke(World.globals.levels[0]);
		Host.Run(7f);
		return World.globals;
	}

	[Fact]
	public void BotTurnShootsAtThePlayerAndPassesTheTurnBack()
	{
		World world = StartMatch();
		Controller player = world.allPlayers[0], bot = world.allPlayers[1];
		Assert.Same(player, world.currentPlayer);
		BotInput input = bot.GetComponent<BotInput>();
		input.brain.aggressionTendency = 1; // engage, not resupply
		input.brain.reSupplyTendency = 0;
		input.brain.powerAccuracy = 1;
		foreach (ArrowInfo a in bot.myArrows) a.Count = a.type == "Standard Arrow" ? 1 : 0; // one shot in the quiver
		player.transform.position = new Vector3(-16, -6, 0);
		bot.transform.position = new Vector3(-4, -6, 0);
		Host.Run(0.2f);

		world.hud.PlayerReadyDone();
		Host.Run(0.5f);
		world.hud.ForfeitRemainingTurn();
		Host.Run(2.5f); // the bot's ready window closes itself
		Assert.Same(bot, world.currentPlayer);
		Assert.True(bot.IsMyTurn);

		RotateToVelocity arrow = null;
		for (int i = 0; i < 100 && arrow == null; i++)
		{
			Host.Run(0.1f);
			arrow = UnityEngine.Object.FindObjectsOfType<RotateToVelocity>().FirstOrDefault(r => r.owner == bot);
		}
		Assert.NotNull(arrow);
		Assert.Equal(0, bot.currentArrow.Count);
		Host.Run(1.5f);
		Assert.Equal(90f, player.health); // the standard arrow's 10 on the body
		Assert.True(arrow.transform.IsChildOf(player.transform));

		Host.Run(15f + 3f + 1f); // the rest of the turn, the round's supply drop
		Assert.Same(player, world.currentPlayer);
		Assert.False(bot.IsMyTurn);
		Assert.True(world.hud.PlayerReady.gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void TheGridIsAPowerOfTwoHighAndCoursesChartBesideGroundThatReachesItsTop()
	{
		World world = StartMatch(level => level.ground.AlphaTex = new Texture2D(128, 988));
		Assert.Equal((128, 1024), (world.grid.GetLength(0), world.grid.GetLength(1)));

		// Ground from the bottom to the top edge where the player and the bot stand: the swarm and the bot plan from and to there.
		world = StartMatch(level =>
		{
			foreach (int x in new[] { 32, 104 })
				for (int y = 0; y < 64; y++) level.ground.AlphaTex.SetPixel(x, y, Color.white);
		});
		Controller player = world.allPlayers[0], bot = world.allPlayers[1];
		player.transform.position = new Vector3(-16, -6, 0);
		bot.transform.position = new Vector3(20, -6, 0);
		foreach (ArrowInfo a in bot.myArrows) a.Count = 0; // nothing to shoot: it goes looking for supplies
		ArrowInfo bees = GameAssets.arrows.data.First(a => a.type == "BeeHiveArrow");
		UnityEngine.Object.Instantiate(((GameObject)Resources.Load(bees.Prefab)).GetComponent<RotateToVelocity>().ImpactEffect, new Vector3(2, -6, 0), Quaternion.identity);
		world.hud.PlayerReadyDone();
		Host.Run(2f);
		world.hud.ForfeitRemainingTurn();
		Host.Run(8f);
		Assert.True(bot.IsMyTurn);
		NoExceptions();
	}

	[Fact]
	public void BeeSwarmChasesTheCurrentPlayerOnlyWhileItIsTheNearest()
	{
		World world = StartMatch();
		Controller player = world.allPlayers[0], bot = world.allPlayers[1];
		world.hud.PlayerReadyDone();
		player.transform.position = new Vector3(-16, -6, 0);
		bot.transform.position = new Vector3(20, -6, 0);
		Host.Run(0.2f);

		ArrowInfo bees = GameAssets.arrows.data.First(a => a.type == "BeeHiveArrow");
		GameObject swarmPrefab = ((GameObject)Resources.Load(bees.Prefab)).GetComponent<RotateToVelocity>().ImpactEffect;
		GameObject swarm = UnityEngine.Object.Instantiate(swarmPrefab, new Vector3(2, -6, 0), Quaternion.identity);
		Host.Run(2f);
		float x = swarm.transform.position.x;
		Assert.InRange(x, -6f, -2f); // on its way along the ground
		Assert.Equal(-6f, swarm.transform.position.y, 2);

		bot.transform.position = new Vector3(x + 3, -6, 0); // now the bot is nearer: the swarm stops at its next plan
		Host.Run(1.6f);
		float stopped = swarm.transform.position.x;
		Host.Run(1f);
		Assert.Equal(stopped, swarm.transform.position.x);

		bot.transform.position = new Vector3(20, -6, 0);
		Host.Run(5f);
		Assert.True(player.health < 100, "stung"); // it reached the player
		NoExceptions();
	}
}
