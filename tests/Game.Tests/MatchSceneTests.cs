using System;
using System.Collections.Generic;
using System.Linq;
using DranoDex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>Scene 1 as the example builds it: the match starts, characters are wired to their own parts, arrows hit.</summary>
public class MatchSceneTests : GameTest
{
	World world;

	public MatchSceneTests()
	{
		GameAssets.Load();
		SceneManager.RegisterScene(1, "Match", MatchScene.Build);
		SceneManager.LoadNow(1);
		Host.Run(0.1f);
		world = World.globals;
	}

	[Fact]
	public void MatchSpawnsTheRulesPlayersAndBotsWhoLandOnTheLevelGround()
	{
		GameRules rules = world.db.rules.data;
		Assert.Equal(rules.players.Select(p => p.charName).Concat(rules.bots.Select(b => b.charName)), world.allPlayers.Select(c => c.name));
		Assert.True(world.level == world.levels[rules.level - 1] && world.level.gameObject.activeSelf);
		Assert.Single(world.levels, l => l.gameObject.activeSelf);
		Assert.False(world.allPlayers[1].gameObject.activeSelf); // waits for its turn in the spawn sequence

		// The ground's colliders and its alpha texture (the pathfinding grid) agree under every spawn point.
		foreach (Transform spawn in world.level.SpawnPoints)
		{
			RaycastHit2D hit = Physics2D.Raycast(spawn.position, Vector2.down, 50, LayerMask.GetMask("Level"));
			Assert.True(hit && hit.collider.CompareTag("Level"));
			Vector2i below = world.ToTextureSpace(hit.point + new Vector2(0, -0.25f)), above = world.ToTextureSpace(hit.point + new Vector2(0, 0.25f));
			Assert.Equal((0, 1), (world.grid[below.x, below.y], world.grid[above.x, above.y]));
		}

		Host.Run(10f);
		foreach (Controller c in world.allPlayers)
		{
			Assert.True(c.gameObject.activeInHierarchy, c.name + " spawned");
			Assert.True(c.GetComponent<GroundDetection>().grounded, c.name + " on the ground");
			Assert.True(Mathf.Abs(c.GetComponent<Rigidbody2D>().velocity.y) < 0.01f, c.name + " at rest");
			Assert.True(world.level.SpawnPoints.Any(s => s.position.x == c.transform.position.x && s.position.y > c.transform.position.y + 0.4f), c.name + " fell from a spawn point");
		}
		Assert.Same(world.allPlayers[0], world.currentPlayer);
		Assert.True(world.hud.PlayerReady.gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void RegisteredCloneOwnsItsPartsAndItsHealthCanvasFollowsIt()
	{
		Controller clone = UnityEngine.Object.Instantiate(world.playerPrefab);
		world.RegisterCharacter(clone);

		Assert.Same(clone, world.allPlayers.Last());
		CharacterOutfitManager outfit = clone.GetComponent<CharacterOutfitManager>();
		foreach (Component part in new Component[] { clone.Head, clone.Body, clone.ArrowStart, clone.bodyCollider, clone.headCollider,
			outfit.parts.Hair, outfit.parts.HelmetMask, clone.GetComponent<GroundDetection>().groundSensors.transform, clone.jetpackEffect.transform })
			Assert.True(part.transform.IsChildOf(clone.transform), part.name + " is the clone's own");
		Assert.Equal(260 + 2 * (world.allPlayers.Length - 1), outfit.parts.Hair.sortingOrder);

		GameObject canvas = world.playerHealthCanvas.Last();
		Assert.Same(clone.transform, canvas.GetComponent<FollowTarget>().target);
		Assert.Same(clone, canvas.GetComponent<UpdateHealth>().character);
		clone.gameObject.SetActive(true);
		canvas.SetActive(true);
		clone.transform.position = new Vector3(-20, 0, 0);
		clone.health = 50;
		Host.Run(1f);
		Assert.Equal(-6f, clone.transform.position.y, 2); // landed on the ground
		Assert.Equal(clone.transform.position + canvas.GetComponent<FollowTarget>().offset, canvas.transform.position);
		Assert.Equal(0.5f, canvas.GetComponent<UpdateHealth>().bar.fillAmount, 3);
		NoExceptions();
	}

	[Fact]
	public void FiredArrowFliesIntoAnotherCharactersBodyAndDamagesIt()
	{
		Host.Run(10f);
		Controller shooter = world.currentPlayer, target = world.allPlayers[1];
		world.hud.PlayerReadyDone();
		shooter.transform.position = new Vector3(-12, -6, 0);
		target.transform.position = new Vector3(-15.5f, -6, 0);
		world.allPlayers[2].transform.position = new Vector3(20, -6, 0);
		Host.Run(0.2f);

		shooter.NetworkAttackVector = new Vector3(-30, -2, 0);
		shooter.NetworkAimBow = true;
		Host.Run(0.1f);
		shooter.NetworkFireBow = true;
		Host.Run(1f);

		Assert.Equal(19, shooter.currentArrow.Count);
		Assert.Equal(90f, target.health); // the standard arrow's 10, on the body
		Assert.NotNull(target.Body.GetComponentInChildren<RotateToVelocity>()); // stuck in it
		NoExceptions();
	}
}
