using System.Collections.Generic;
using System.Linq;
using DranoDex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>DESIGN jobs 9-14 and 16, typed into the match (scene 1) the example builds, and the rules they rest on.
/// Level 1: flat ground at y = -6 from x = -24 to 24, except a step (6 to 16); spawn points at x = -18, -9, 0, 9, 18.</summary>
public class MatchJobTests : TypedGameTest
{

	static World W => World.globals;
	static Controller Archer => W.allPlayers[0];
	static Controller Hunter => W.allPlayers[1];
	static Controller Bot => W.allPlayers[2];
	static GameObject Find(string name) => Host.LiveObjects().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).First();
	static bool Shown(string name) => Find(name).activeInHierarchy;
	static string TextOf(string name) => Find(name).GetComponent<Text>().text;
	static int CountOf(Controller c, int id) => c.GetItemByID(id) is ArrowInfo a ? a.Count : ((ItemInfo)c.GetItemByID(id)).Count;
	static int Count(string name) => CountOf(Archer, Id(name));
	static int Id(string name) => W.db.arrows.data.Cast<UIItem>().Concat(W.db.items.data).First(i => i.Name == name).ID;
	static IEnumerable<T> Live<T>() where T : Component => Host.AllComponents<T>();
	static string LastDeath => Live<DeathInfo>().Where(d => d.name.EndsWith("(Clone)")).Select(d => d.playerName.text + ": " + d.playerDeath.text).LastOrDefault();
	static void Place(Controller c, float x, float y = -6) => c.transform.position = new Vector3(x, y, 0);

	/// <summary>Scene 1 after the spawn sequence, Archer's turn started (long enough for the test), the three placed on flat ground.</summary>
	void Begin(float archer = -12, float hunter = -16, float bot = 20)
	{
		Type("scene 1", "wait 10", "click ReadyButton", "send Archer timeRemaining 300");
		Place(Archer, archer);
		Place(Hunter, hunter);
		if (W.allPlayers.Length > 2) Place(Bot, bot);
		Type("wait 0.3");
	}

	/// <summary>Archer aims (vx, vy) and looses the given arrow, then the arrow flies for a second.</summary>
	void Fire(string arrow, float vx, float vy, float flight = 1)
	{
		Archer.SetCurrentItemByID(Id(arrow));
		Type("send Archer NetworkfacingLeft true", "send Archer NetworkAttackVector " + vx + "," + vy, "send Archer NetworkAimBow true", "wait 0.1", "send Archer NetworkFireBow true", "wait " + flight);
	}

	void Equip(string tab, string slot) => Type("click " + tab + "Button", "click Slot_" + slot, "click EquipButton");

	// Job 9
	[Fact]
	public void MatchStartsOnTheRulesLevelSpawnsEveryoneInTurnThenTheReadyWindowStartsATimedTurn()
	{
		Type("scene 1", "wait 2");
		Assert.True(W.level == W.levels[0] && W.level.gameObject.activeSelf && W.levels.Count(l => l.gameObject.activeSelf) == 1);
		Assert.Equal((128, 64), (W.grid.GetLength(0), W.grid.GetLength(1)));
		Assert.NotNull(W.pathFinder);
		var gems = Live<GemPickup>().Select(g => (Vector2)g.transform.position).ToList();
		Assert.Equal(3, gems.Distinct().Count());
		Assert.All(gems, g => Assert.Contains(W.level.GemPoints, p => (Vector2)p.position == g));
		Assert.Equal((true, true, false), (Archer.gameObject.activeSelf, W.playerHealthCanvas[0].activeSelf, Hunter.gameObject.activeSelf)); // 3 s each

		Type("wait 8");
		GameRules rules = W.db.rules.data;
		foreach (var (c, saved) in W.allPlayers.Zip(rules.players.Concat(rules.bots)))
		{
			Assert.True(c.gameObject.activeSelf && c.name == saved.charName);
			Assert.Equal(saved.OutfitIds, c.GetComponent<CharacterOutfitManager>().GetSavedCharacter().OutfitIds);
		}
		Assert.True(Shown("PlayerReady") && Shown("ReadyButton"));
		Assert.Equal(("Archer", "3", "3"), (TextOf("ReadyPlayerName"), TextOf("ReadyPlayerCount"), TextOf("ReadyGemCount")));
		Assert.False(Archer.IsMyTurn || W.hud.GameStarted);

		Type("click ReadyButton", "wait 2");
		Assert.True(Archer.IsMyTurn && W.hud.GameStarted && !Shown("PlayerReady"));
		Assert.InRange(Archer.timeRemaining, 12.5f, 13.1f); // the 15 s turn counts down
	}

	// Job 10
	[Fact]
	public void TurnControlsWalkJumpAimAndFireThenTimeUpPassesTheTurn()
	{
		Begin(archer: -20, hunter: 0);
		float X() => Archer.transform.position.x;
		float x0 = X();
		Type("key d down", "wait 0.5", "key d up", "wait 0.2");
		Assert.InRange(X() - x0, 2, 3);
		Type("key a down", "wait 0.3", "key a up", "key space down", "wait 0.2");
		Assert.True(X() < x0 + 1.5f && Archer.transform.position.y > -5);
		Type("key space up", "wait 1.5");

		// A drag from the character aims away from the pull (its length is the power) and fires on release.
		x0 = X();
		Type($"mouse {x0} -5 down", $"mouse {x0 + 3} -6.5 drag");
		Assert.True(Archer.AimBow && Archer.facingLeft && Archer.AttackVector.x < -20 && Archer.AttackVector.y > 10);
		Type($"mouse {x0 + 3} -6.5 up", "wait 0.1");
		Assert.Equal(19, Archer.currentArrow.Count);
		Assert.Single(Live<RotateToVelocity>(), r => r.transform.position.x < x0 - 1);
		// Keys: F aims, up raises the angle one degree a frame, release fires with the last dragged power.
		Vector3 dragged = Archer.AttackVector;
		Type("key f down", "key up down", "wait 0.2", "key up up", "key f up", "wait 0.1");
		Assert.Equal(18, Archer.currentArrow.Count);
		Assert.Equal(dragged.magnitude, Archer.AttackVector.magnitude, 3);
		Assert.True(Vector3.Angle(dragged, Archer.AttackVector) > 5);

		// On-screen buttons and the joystick; the joystick lets go when it is centred.
		Type("wait 1");
		x0 = X();
		Type("send GameController WalkLeftDown", "wait 0.3", "send GameController WalkLeftup", "click JumpButton", "wait 0.2");
		Assert.True(X() < x0 - 1 && Archer.transform.position.y > -5.5f);
		Type("wait 1.5", "send Joystick JoystickAxis 1,0", "wait 0.4", "send Joystick JoystickAxis 0,0", "wait 0.2");
		x0 = X();
		Type("wait 0.3");
		Assert.True(x0 > -20 && X() == x0);

		// Pressing away from the character pans to the view target; the camera comes back 3 s after letting go.
		Type("mouse 10 10 down", "wait 0.5", "mouse 10 10 up");
		Assert.True(W.followViewTarget);
		Assert.Equal("PC2DPanTarget", W.proCam.CameraTargets.Single().TargetTransform.name);
		Type("wait 3.1");
		Assert.False(W.followViewTarget);
		Assert.Same(Archer.transform, W.proCam.CameraTargets.Single().TargetTransform);

		Archer.timeRemaining = 1;
		Type("wait 1.1");
		Assert.False(Archer.IsMyTurn);
		Assert.Same(Hunter, W.currentPlayer);
		Assert.Equal("Hunter", TextOf("ReadyPlayerName"));

		// On a bot's turn, a press and release on the bot fires nothing.
		Type("click ReadyButton", "click ForfeitButton", "wait 3");
		Assert.True(Bot.IsMyTurn);
		int quiver = Bot.currentArrow.Count;
		Type($"mouse {Bot.transform.position.x} -5 down", $"mouse {Bot.transform.position.x} -5 up", "wait 0.1");
		Assert.Equal((quiver, false), (Bot.currentArrow.Count, Bot.FireBow));
	}

	// Job 11
	[Fact]
	public void ArrowsFlyIntoCharactersStickAndApplyTheirEffectsAndStates()
	{
		Begin();
		// The states drive the character on its turn: (state, key held, least and most distance moved in 0.4 s).
		foreach (var (state, key, min, max) in new[] { (CharacterStates.Frozen, "d", 0f, 0f), (CharacterStates.Slowed, "d", 0.5f, 1f),
			(CharacterStates.Dizzy, "d", -2.6f, -1.5f), (CharacterStates.Charmed, null, -1.6f, -0.9f), (CharacterStates.Burning, null, 1.2f, 2.6f) })
		{
			Place(Archer, -4);
			Archer.curState = state;
			Archer.horizAxis = 0;
			Archer.NetworkfacingLeft = true;
			Type(key == null ? "#" : "key " + key + " down", "wait 0.4", key == null ? "#" : "key " + key + " up");
			Assert.InRange(Archer.transform.position.x + 4, min, max);
		}
		Archer.curState = CharacterStates.Normal;
		Archer.horizAxis = 0;
		Place(Archer, -12);
		Type("wait 0.3");

		(float health, CharacterStates state) Shot(string arrow, float flight = 1)
		{
			Hunter.health = 100;
			Fire(arrow, -30, 0, flight);
			return (100 - Hunter.health, Hunter.curState);
		}
		Fire("Standard Arrow", -30, 0, 0.06f);
		RotateToVelocity flying = Live<RotateToVelocity>().Single();
		Assert.Same(flying.transform, W.proCam.CameraTargets.Single().TargetTransform); // the camera follows it
		Type("wait 1");
		Assert.Equal(90, Hunter.health);
		Assert.Same(Hunter.Body, flying.transform.parent); // stuck where it hit
		// A blast hits every collider tagged Player in it: the body and the head.
		Assert.Equal((90f, CharacterStates.Normal), Shot("Explosive Arrow")); // 30, and 30 twice from the blast
		Assert.Equal(35, Shot("C4 Arrow").health);
		Assert.Same(Hunter.Body, Live<StickToFirstImpact>().Single().transform.parent);
		Hunter.health = 100;
		Type("wait 3");
		Assert.Equal(30, Hunter.health); // its fuse blew 3 s after the hit
		Assert.Equal((40f, CharacterStates.Burning), Shot("Molitov's Arrow")); // 20, and 10 twice from the fire bomb's burst
		Assert.Equal(5, Live<AreaDamage>().Count(a => a.name == "Flame(Clone)"));
		Archer.myArrows.First(a => a.Name == "Puppet Master Arrow").Count = 1;
		Assert.Equal((0f, CharacterStates.Controlled), Shot("Puppet Master Arrow"));
		Assert.Same(Hunter, Archer.controlling);
		float hx = Hunter.transform.position.x, ax = Archer.transform.position.x;
		Type("key a down", "wait 0.3", "key a up");
		Assert.True(Hunter.transform.position.x < hx - 1 && Archer.transform.position.x == ax); // the shooter's keys move the puppet
		Assert.Equal((10f, CharacterStates.Frozen), Shot("Ice Arrow"));
		Shot("Teleport Arrow");
		Assert.InRange(Archer.transform.position.x, Hunter.transform.position.x - 1.5f, Hunter.transform.position.x + 1.5f);
		// The teleport lands where one unit each side and three up are open: at the step's foot, off its wall.
		Assert.Equal(new Vector3(5, -6, 0), W.EnsurePointInEmptySpace(new Vector3(5.6f, -6, 0), -1, 1, 0, 3));
	}

	// Job 12
	[Fact]
	public void InventoryTabsEquipArrowsAndItemsAndEachItemDoesItsPart()
	{
		Begin(archer: -12, hunter: -16, bot: 20);
		Archer.health = 40;
		Type("click ItemsButton");
		Assert.True(Shown("ItemsPage") && !Shown("ArrowsPage"));
		Type("click Slot_Health");
		Assert.Equal(("Health", "Use"), (TextOf("InventoryItemName"), TextOf("EquipButtonText")));
		Type("click EquipButton", "click Slot_Shield", "click EquipButton", "click Slot_ExtraLife", "click EquipButton", "wait 0.1");
		Assert.Equal((90f, 100f, 2), (Archer.health, Archer.shield, Archer.livesRemaining));
		Assert.Equal((0, 0, 0), (Count("Health"), Count("Shield"), Count("ExtraLife"))); // used up
		Type("click EquipButton");
		Assert.Equal((2, 0), (Archer.livesRemaining, Count("ExtraLife"))); // a Use at count 0 does nothing
		Assert.False(Shown("Slot_Health") || Shown("Slot_Shield"));
		Type("click ArrowsButton");
		Assert.True(Shown("ArrowsPage") && !Shown("ItemsPage"));
		Type("click Slot_IceArrow", "click EquipButton");
		Assert.Equal(("Ice Arrow", "2"), (Archer.currentArrow.Name, TextOf("ArrowCount")));
		Assert.False(Shown("Inventory"));

		Equip("Items", "Jetpack");
		Type("key space down", "wait 0.5");
		Assert.True(Shown("ItemButton") && Archer.JetpackParts.All(p => p.enabled) && Archer.transform.position.y > -3 && Count("Jetpack") < 20);
		Type("key space up", "wait 2");
		Equip("Items", "WinggedBoots");
		float x0 = Archer.transform.position.x;
		Type("key d down", "wait 0.4", "key d up");
		Assert.True(Archer.transform.position.x - x0 > 3 && Count("Wingged Boots") < 20); // twice the speed
		Equip("Items", "SpringBoots");
		Type("key space down", "wait 0.3");
		Assert.True(Archer.transform.position.y > -2.5f && Count("Spring Boots") == 2);
		Type("key space up", "wait 2");

		Place(Archer, -12);
		Equip("Arrows", "StandardArrow");
		Equip("Items", "MultiArrow");
		Fire("Standard Arrow", -30, 0, 0.04f);
		float[] angles = Live<RotateToVelocity>().Select(r => Vector3.Angle(Vector3.up, r.transform.up)).OrderBy(a => a).ToArray();
		Assert.All(new[] { angles[1] - angles[0], angles[2] - angles[1] }, step => Assert.InRange(step, 1.9f, 2.1f)); // 2 degrees apart
		Assert.Equal(new Vector3(-30, 0, 0), Archer.AttackVector); // the aim is put back
		Type("wait 1");
		Assert.Equal((17, 1, 70f), (Archer.currentArrow.Count, Count("Multi-Arrow"), Hunter.health)); // three arrows hit

		Place(Hunter, 2);
		Equip("Items", "Bomb");
		Type("click ItemButton", "wait 0.5");
		Assert.Equal(Archer.transform.position.x - 5, Live<DropBox>().Single().transform.position.x, 2);
		Assert.Equal(0, Count("Bomb"));

		// The disguise wears another character's looks until this character's next turn, which uses it up.
		Bot.livesRemaining = 0; // out of the match, so the turn comes back to Archer after Hunter's
		Bot.health = 0;
		Equip("Items", "Disguise");
		int[] own = W.db.rules.data.players[0].OutfitIds;
		int[] Worn() => Archer.GetComponent<CharacterOutfitManager>().GetSavedCharacter().OutfitIds;
		for (int i = 0; i < 10 && Worn().SequenceEqual(own); i++) Type("click ItemButton"); // the random pick may be Archer's own looks
		Assert.Equal(W.db.rules.data.players[1].OutfitIds, Worn()); // Hunter's, which the bot shares
		Assert.Equal("Archer", Archer.name);
		Type("click ForfeitButton", "click ReadyButton", "click ForfeitButton", "wait 4", "click ReadyButton");
		Assert.Equal(own, Worn());
		Assert.Equal(0, Count("Disguise"));
	}

	// Job 13
	[Fact]
	public void RoundsRaiseTheInfectedAsUndeadDropSuppliesToPickUpAndGemsAddToTheGemTotal()
	{
		Begin(archer: -23, hunter: -2.5f, bot: 23);
		long jems = W.db.playerInfo.data.jems;
		GemPickup gem = Live<GemPickup>().First();
		Place(Archer, gem.transform.position.x, gem.transform.position.y - 0.5f);
		Type("wait 0.2");
		Assert.Equal((5L, jems + 5, 2), (Archer.jemsCollected, W.db.playerInfo.data.jems, W.level.GemsRemaining));
		Assert.True(gem == null);
		gem = Live<GemPickup>().First();
		gem.OnTriggerEnter2D(Archer.bodyCollider); // body and head enter in the same physics step: it counts once
		gem.OnTriggerEnter2D(Archer.headCollider);
		Assert.Equal((jems + 10, 1), (W.db.playerInfo.data.jems, W.level.GemsRemaining));

		Place(Archer, -23);
		Bot.livesRemaining = 0;
		Bot.curState = CharacterStates.Infected;
		Bot.health = 0;
		Type("wait 0.1", "click ForfeitButton", "click ReadyButton", "click ForfeitButton", "wait 2.5");
		Assert.True(Bot.Dead && Bot.curState == CharacterStates.Undead && Bot.GetComponent<Rigidbody2D>().constraints == RigidbodyConstraints2D.FreezeRotation);
		Type("wait 4");
		Assert.Same(Bot, W.currentPlayer); // the risen take their turns
		DropBox box = W.activeDrops.Single();
		Assert.True(box.gameObject.activeInHierarchy && W.level.SpawnPoints.Any(p => Mathf.Abs(p.position.x - box.transform.position.x) < 0.01f));
		UIItem content = box.GetContent();
		int before = CountOf(Archer, content.ID);
		Archer.transform.position = box.transform.position;
		Type("wait 0.2");
		Assert.InRange(CountOf(Archer, content.ID) - before, 1, 4);
		Assert.True(box == null && W.activeDrops.Count == 0);
	}

	// Job 14
	[Fact]
	public void FallsAndZeroHealthKillWithAMessageATeamWinsAndTheGameOverWindowRestartsOrExits()
	{
		GameAssets.rules.data.gameType = GameType.TEAM_DEATHMATCH;
		GameAssets.rules.data.players[1].teamName = "Red"; // Hunter joins Archer
		Begin(archer: -12, hunter: 30, bot: -16);
		Type("wait 2");
		Assert.True(Hunter.Dead && Hunter.transform.position.y < W.level.DeathLine.position.y);
		Assert.Equal("Hunter: Forgot a parchute", LastDeath);
		Assert.Single(Live<Transform>(), t => t.name == "FallEffect(Clone)");
		Assert.False(Shown("GameOver")); // Hunter has a life left, the bot is alive

		Bot.health = 10;
		Bot.livesRemaining = 0;
		Fire("Standard Arrow", -30, 0);
		Assert.Equal((0f, true), (Bot.health, Bot.Dead));
		Assert.Equal("Rookie Bot: Died a painful death", LastDeath);
		Assert.True(Shown("GameOver"));
		Assert.Equal(("Red", "N/A"), (TextOf("GameOverWinner"), TextOf("GameOverKills")));
		Archer.health = 5;
		Archer.Damage(10, DamageSource.COLD);
		Assert.Equal("Archer: Died from frostbite", LastDeath);

		World first = W;
		Type("click GameOverRestartButton", "wait 10");
		Assert.True(first == null && W != null && !Shown("GameOver") && Shown("PlayerReady"));
		Assert.All(W.allPlayers, c => Assert.False(c.Dead));
		Type("click MenuButton", "click ExitButton", "wait 0.1");
		Assert.True(W == null && Shown("MainMenu"));
	}

	// Job 16
	[Fact]
	public void HudBarsFollowTheCurrentPlayerAndShowGemsShotAngleAndPowerAndTheMenuOpensSettings()
	{
		Begin();
		UIProgressBar health = Find("MainHealthBar").GetComponent<UIProgressBar>(), shield = Find("MainShieldBar").GetComponent<UIProgressBar>();
		Archer.health = 60;
		Type("wait 0.1");
		Assert.Equal((0.6f, false), (health.fillAmount, shield.gameObject.activeSelf));
		Type("send Archer shield 25", "wait 0.1");
		Assert.Equal((0.25f, true), (shield.fillAmount, shield.gameObject.activeSelf));
		Assert.Equal(0.6f, W.playerHealthCanvas[0].GetComponent<UpdateHealth>().bar.fillAmount);

		Place(Archer, Live<GemPickup>().First().transform.position.x, -6);
		Type("wait 0.2");
		Assert.Equal("5", TextOf("GemCount"));

		Type("send Archer NetworkAttackVector -30,10", "send Archer NetworkAimBow true", "wait 0.1");
		Assert.True(Shown("ShotPanel"));
		Assert.Equal(("18.4", "31.6"), (TextOf("ShotAngle"), TextOf("ShotPower")));
		Type("send Archer NetworkAimBow false", "wait 3.1");
		Assert.False(Shown("ShotPanel"));

		Type("click MenuButton", "click SettingsButton", "send MusicVolume value -20", "send MasterVolume value -10", "wait 0.1");
		Assert.True(Shown("InGameMenu") && Shown("InGameSettings"));
		SceneKit.Mixer.GetFloat("MusicVol", out float music);
		SceneKit.Mixer.GetFloat("MasterVol", out float master);
		Assert.Equal((-20f, -10f), (music, master));
		Type("click CloseSettingsButton", "click ResumeButton");
		Assert.False(Shown("InGameMenu") || Shown("InGameSettings"));

		Animator timer = Find("Timer").GetComponent<Animator>();
		Type("send HUD HideUI");
		Assert.False(timer.GetBool("UI_Shown"));
		Type("send HUD ShowUI");
		Assert.True(timer.GetBool("UI_Shown"));

		Type("click ForfeitButton");
		Assert.Same(Hunter, health.GetComponentInParent<UpdateHealth>().character);
		Assert.Equal("0", TextOf("GemCount"));
	}

	// The rules
	[Fact]
	public void AShieldTakesAWholeHitBeforeHealthAndTheHeadTakesHalfAgainMore()
	{
		Begin();
		Type("send Hunter shield 15");
		Archer.myArrows.First(a => a.Name == "KO Arrow").Count = 1;
		Fire("KO Arrow", -30, 0);
		Assert.Equal((10f, 100f, CharacterStates.Normal), (Hunter.shield, Hunter.health, Hunter.curState)); // no state through a shield
		Fire("Standard Arrow", -30, 4);
		Assert.Equal((-5f, 100f), (Hunter.shield, Hunter.health)); // the last of the shield takes all of the 15
		Fire("Standard Arrow", -30, 4);
		Assert.Equal(85, Hunter.health);
		Assert.Same(Hunter.Head, Live<RotateToVelocity>().Last().transform.parent);
	}

	[Fact]
	public void TheDeadWithLivesRespawnAtTheRoundsEndAndWithoutLivesStayOut()
	{
		GameAssets.rules.data.numberOfBots = 0;
		Begin();
		Type("send Hunter health 0", "wait 0.1", "click ForfeitButton", "wait 0.5", "send Archer TimeUp", "wait 3"); // the timer ends the turn again mid-sequence
		Assert.False(Hunter.Dead);
		Assert.Equal((100f, 0), (Hunter.health, Hunter.livesRemaining)); // respawned once
		Assert.Contains(W.level.SpawnPoints, p => Mathf.Abs(p.position.x - Hunter.transform.position.x) < 0.01f);
		Type("wait 3", "send Hunter health 0", "wait 6"); // dies before its turn, which ends, and the next round passes it by
		Assert.True(Hunter.Dead);
		Assert.Equal((0, "Archer", 3), (Hunter.livesRemaining, TextOf("ReadyPlayerName"), W.currentRound));
	}

	[Fact]
	public void TurnsSkipTheDeadButNotTheUndead()
	{
		Begin();
		Bot.NetworkDead = true; // rose from the grave: dead, yet playing
		Bot.curState = CharacterStates.Undead;
		Bot.health = 0;
		Type("send Hunter health 0", "wait 0.1", "click ForfeitButton");
		Assert.True(Hunter.Dead && Bot.Dead);
		Assert.Same(Bot, W.currentPlayer);
		Assert.Equal(("Rookie Bot", 1), (TextOf("ReadyPlayerName"), W.currentRound));
	}

	[Fact]
	public void AFakeBoxExplodesOnWhoeverOpensItAndGivesNothing()
	{
		Begin(archer: -12, hunter: -20);
		Equip("Items", "Bomb");
		Type("click ItemButton", "wait 1");
		DropBox bomb = Live<DropBox>().Single();
		Assert.True(bomb.fakeBox);
		int[] counts = Hunter.myArrows.Select(a => a.Count).Concat(Hunter.myItems.Select(i => i.Count)).ToArray();
		Hunter.transform.position = bomb.transform.position;
		Type("wait 0.1");
		Assert.True(bomb == null);
		Assert.Equal((50f, 100f), (Hunter.health, Archer.health)); // Archer stood 5 away, past its reach
		Assert.Equal(counts, Hunter.myArrows.Select(a => a.Count).Concat(Hunter.myItems.Select(i => i.Count)));
		Assert.Single(Live<Transform>(), t => t.name == "BombExplosionEffect(Clone)");
	}

	[Fact]
	public void TheLastOneStandingWinsTheDeathmatchAndWhenNoneStandsNobodyDoes()
	{
		Begin();
		Type("send Archer livesRemaining 0", "send Hunter livesRemaining 0", "send Hunter health 0", "wait 0.1");
		Assert.False(Shown("GameOver"));
		Bot.livesRemaining = 0;
		Bot.health = 0;
		Archer.jemsCollected = 5;
		Type("wait 0.1");
		Assert.Equal(("Archer", "0", "5"), (TextOf("GameOverWinner"), TextOf("GameOverKills"), TextOf("GameOverGems")));
		Type("send Archer health 0", "wait 0.1");
		Assert.Equal("NOBODY", TextOf("GameOverWinner"));
	}
}
