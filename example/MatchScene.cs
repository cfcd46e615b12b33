/*
 * Builds the match scene in code. Build creates the World object with its database, the camera,
 * the effect and box prefabs, the four levels, three character prefabs, the health canvas and the
 * HUD. It then sets the collisions of the arrow and frozen layers and registers one arrow prefab
 * per ArrowInfo. Small helpers (Child, Trigger, Zone, Blast, SlowZone) put the pieces together.
 * Level turns each Levels entry into box colliders plus a matching alpha texture, Arrow picks
 * impact behaviour from ArrowInfo.type, and Hud and Inventory wire buttons to methods by name.
 * Build reads the outfit, arrow, item and player-info databases from GameAssets, so
 * GameAssets.Load has to have run first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using Destructible2D;
using DranoDex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static SceneKit;

/// <summary>Builds scene 1, the match: the World with its levels and prefabs, the camera and the HUD,
/// and registers the arrow prefabs in Resources under each ArrowInfo.Prefab path.
/// Characters' roots are at their feet, so the pathfinding grid's cell corners (ToWorldSpace) are
/// where they stand.</summary>
public static class MatchScene
{
	// Every level spans the same bounds over a 128×64 alpha texture: 0.5 world units per texel.
	static readonly Vector2 BoundsMin = new Vector2(-32, -16), BoundsMax = new Vector2(32, 16);
	/// <summary>
	/// Level sizes each alpha texture and its texel step from these; changing them alone changes
	/// the texture resolution but not the world bounds.
	/// </summary>
	const int TexWidth = 128, TexHeight = 64;
	/// <summary>
	/// Two units below BoundsMin.y (-16), so the death line lies just under the lowest edge of
	/// every level.
	/// </summary>
	const float DeathLineY = -18;

	/// <summary>Ground blocks of each level as (xMin, yMin, xMax, yMax), in world units on the texel grid.</summary>
	static readonly float[][][] Levels =
	{
		new[] { new float[] { -24, -16, 24, -6 }, new float[] { 6, -6, 16, -4.5f } },                                    // a step
		new[] { new float[] { -24, -16, 24, -6 }, new float[] { -8, -6, 8, -4.5f }, new float[] { -3, -4.5f, 3, -3 } },  // a hill
		new[] { new float[] { -24, -16, -3, -5 }, new float[] { 3, -16, 24, -5 }, new float[] { -3, -16, 3, -7 } },      // a pit
		new[] { new float[] { -24, -16, 24, -7 }, new float[] { -24, -7, -12, -5.5f }, new float[] { 12, -7, 24, -5.5f } }, // two plateaus
	};
	/// <summary>
	/// Five spawn columns. Level raises each one 2 units above the highest block top at that x: x =
	/// 0 on the hill level gives -3 + 2 = -1.
	/// </summary>
	static readonly float[] SpawnXs = { -18, -9, 0, 9, 18 };
	/// <summary>
	/// Six gem points, each 0.5 above the surface at its x. Level sets GemCount to 3, fewer than
	/// the points.
	/// </summary>
	static readonly float[] GemXs = { -21, -14, -5, 5, 14, 21 };

	/// <summary>
	/// Looked up by name each time it is read; Character puts every transform of a character prefab
	/// on this layer.
	/// </summary>
	static int PlayerLayer => LayerMask.NameToLayer("Player");
	/// <summary>
	/// Build names this layer "Arrow" and makes it ignore itself, and Arrow puts every arrow prefab
	/// on it.
	/// </summary>
	const int ArrowLayer = 12;

	/// <summary>
	/// The order follows the references: the gem and fall effect exist before the levels that hold
	/// them, and the bomb box exists before the characters that carry it.
	/// </summary>
	public static void Build()
	{
		GameObject worldObject = Obj("World");
		World world = worldObject.AddComponent<World>();
		// The World's db is a GlobalDatabase component on the World object itself, filled from the
		// loaded GameAssets.
		world.db = GameAssets.AddGlobalDatabase(worldObject);
		Obj("Projectiles").tag = "Projectiles";
		Add<EventSystem>("EventSystem");

		Camera cam = Add<Camera>("MainCamera");
		cam.tag = "MainCamera";
		// An orthographic size of 8 shows 16 world units vertically, half of the 32-unit level
		// height.
		cam.orthographicSize = 8;
		cam.transform.position = new Vector3(0, 0, -10);
		cam.gameObject.AddComponent<ProCamera2D>();
		cam.gameObject.AddComponent<ProCamera2DNumericBoundaries>();
		Obj("PC2DPanTarget");

		world.boxAppearEffect = Effect("BoxAppearEffect");
		world.portalEffect = Effect("PortalEffect");
		world.supplyBox = Box("SupplyBox", false);
		// Trigger returns the collider, so .gameObject leads back to the inactive gem to add
		// GemPickup. MakePrefab hands back that component, and its value and effect are set next.
		GemPickup gem = Host.MakePrefab(Trigger(Obj("Gem", (Transform)null, false), 0.4f).gameObject.AddComponent<GemPickup>()); // GameLevel shows its clones
		gem.Value = 5;
		gem.pickupEffect = Effect("GemPickupEffect");
		GameObject fall = Effect("FallEffect");
		// Each Levels entry becomes Level1 to Level4; the index is offset by one so the names
		// start at 1. Every level shares the one gem and fall effect.
		world.levels = Levels.Select((blocks, i) => Level(i + 1, blocks, gem.gameObject, fall)).ToArray();

		// The bomb box is built active (fake = true), and all three character prefabs share it as
		// their BombPrefab.
		DropBox bomb = Box("BombBox", true);
		// The three prefabs differ only by their flags: networked picks CharacterOutfitNetworked
		// for the outfit, and bot picks BotInput over PlayerInput.
		world.playerPrefab = Character("PlayerPrefab", bomb, false, false);
		world.playerPrefabNetworked = Character("NetworkPlayerPrefab", bomb, false, true);
		world.botPrefab = Character("BotPrefab", bomb, true, false);
		world.playerHealthPrefab = HealthCanvas();
		world.hud = Hud();

		// The project's layers: flying arrows have their own layer, which does not collide with itself
		// (a multi-arrow shot starts three overlapping arrows); arrows stuck in place (Frozen, FrozenCleanup)
		// touch nothing but the level.
		LayerMask.SetLayerName(ArrowLayer, "Arrow");
		Physics2D.IgnoreLayerCollision(ArrowLayer, ArrowLayer);
		// For each frozen layer, all 32 layers are set. Level gets false, which explicitly keeps
		// that pair colliding rather than leaving it untouched.
		foreach (string frozen in new[] { "Frozen", "FrozenCleanup" })
			for (int layer = 0; layer < 32; layer++)
				Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(frozen), layer, layer != LayerMask.NameToLayer("Level"));
		// Each arrow type's prefab is registered under its own ArrowInfo.Prefab path string, so a
		// Resources lookup by that path returns the prefab built here.
		foreach (ArrowInfo info in GameAssets.arrows.data) Resources.Register(info.Prefab, Arrow(info));
	}

	// ------------------------------------------------------------------ small pieces

	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		// The position is local to the parent, so offsets such as the head at y = 1.3 move with
		// the character.
		go.transform.localPosition = V(x, y);
		return go;
	}

	static T Child<T>(GameObject parent, string name, float x = 0, float y = 0, bool active = true) where T : Component =>
		Child(parent, name, x, y, active).AddComponent<T>();

	/// <summary>
	/// An empty named object made into a prefab, used wherever a field only needs an effect object.
	/// </summary>
	static GameObject Effect(string name) => Host.MakePrefab(new GameObject(name));

	static CircleCollider2D Trigger(GameObject go, float radius)
	{
		// Returns the collider, not the object; callers reach the object through .gameObject.
		var c = go.AddComponent<CircleCollider2D>();
		c.isTrigger = true;
		c.radius = radius;
		return c;
	}

	/// <summary>A trigger zone prefab (explosion, fire, smoke...) set up by the caller.</summary>
	static GameObject Zone(string name, float radius, Action<GameObject> setup)
	{
		// setup runs before MakePrefab, so the components it adds become part of the prefab.
		var go = new GameObject(name);
		Trigger(go, radius);
		setup(go);
		return Host.MakePrefab(go);
	}

	static GameObject Blast(string name, float radius, float damage, DamageSource source, bool repeating = false) =>
		Zone(name, radius, go =>
		{
			// damageRate is always 1. repeating is passed through and is true only for the poison
			// cloud, the bee swarm and the flames.
			AreaDamage d = go.AddComponent<AreaDamage>();
			d.damage = damage;
			d.damagetype = source;
			d.repeating = repeating;
			d.damageRate = 1;
		});

	/// <summary>
	/// Used by the ice zone and the smoke cloud; only the radius and the AreaSlow component differ
	/// from a blast.
	/// </summary>
	static GameObject SlowZone(string name, float radius) => Zone(name, radius, go => go.AddComponent<AreaSlow>());

	/// <summary>
	/// Keeps letters and digits only: "Cupid's Arrow" becomes "CupidsArrow" for the inventory slot
	/// names.
	/// </summary>
	static string Clean(string name) => new string(name.Where(char.IsLetterOrDigit).ToArray());

	// ------------------------------------------------------------------ levels

	static GameLevel Level(int n, float[][] blocks, GameObject gem, GameObject fall)
	{
		// The level object starts inactive.
		GameObject go = Obj("Level" + n, (Transform)null, false);
		GameLevel level = go.AddComponent<GameLevel>();
		Transform Point(string name, float x, float y) => Child(go, name, x, y).transform;
		// Surface(x) is the highest top edge (yMax) among blocks whose half-open span [xMin, xMax)
		// holds x, or BoundsMin.y when none does. On the pit level, x = 0 lies only in the middle
		// block, which gives -7.
		float Surface(float x) => blocks.Where(b => b[0] <= x && x < b[2]).Select(b => b[3]).DefaultIfEmpty(BoundsMin.y).Max();

		// The level bounds and the camera bounds share the same two transforms.
		level.boundsMin = level.camBoundsMin = Point("BoundsMin", BoundsMin.x, BoundsMin.y);
		level.boundsMax = level.camBoundsMax = Point("BoundsMax", BoundsMax.x, BoundsMax.y);
		level.DeathLine = Point("DeathLine", 0, DeathLineY);
		level.DeathLineEffect = fall;
		level.SpawnPoints = SpawnXs.Select((x, i) => Point("Spawn" + (i + 1), x, Surface(x) + 2)).ToArray();
		level.GemPoints = GemXs.Select((x, i) => Point("GemPoint" + (i + 1), x, Surface(x) + 0.5f)).ToArray();
		level.GemObject = gem;
		level.GemCount = 3;

		// The ground: one box collider per block, and an alpha texture solid exactly where they are.
		GameObject ground = Child(go, "Ground");
		ground.tag = "Level";
		ground.layer = LayerMask.NameToLayer("Level");
		// Clamp wrapping stops sampling past an edge from wrapping round to the opposite side.
		var tex = new Texture2D(TexWidth, TexHeight) { name = "Level" + n + "Alpha", wrapMode = TextureWrapMode.Clamp };
		// (64 / 128, 32 / 64) = (0.5, 0.5) world units per texel.
		Vector2 texel = new Vector2((BoundsMax.x - BoundsMin.x) / TexWidth, (BoundsMax.y - BoundsMin.y) / TexHeight);
		foreach (float[] b in blocks)
		{
			BoxCollider2D box = ground.AddComponent<BoxCollider2D>();
			// The collider is sized and centred on the block: the hill's top block (-3, -4.5, 3,
			// -3) gets size (6, 1.5) and offset (0, -3.75).
			box.size = new Vector2(b[2] - b[0], b[3] - b[1]);
			box.offset = new Vector2((b[0] + b[2]) / 2, (b[1] + b[3]) / 2);
			// Every texel is tested against each block, so the cost is blocks × 128 × 64; where
			// blocks overlap, a texel is simply written white again.
			for (int x = 0; x < TexWidth; x++)
				for (int y = 0; y < TexHeight; y++)
				{
					// The test uses the texel centre with the same half-open ranges as the
					// colliders. Texel x = 16 has its centre at -32 + 16.5 × 0.5 = -23.75, inside
					// a block that starts at -24.
					Vector2 p = BoundsMin + new Vector2((x + 0.5f) * texel.x, (y + 0.5f) * texel.y);
					if (p.x >= b[0] && p.x < b[2] && p.y >= b[1] && p.y < b[3]) tex.SetPixel(x, y, Color.white);
				}
		}
		// SetPixel changes take effect only after Apply, so without this call the texture would
		// not show the blocks.
		tex.Apply();
		// The destructible ground gets the alpha texture, and its box colliders stay as separate
		// components on the same object.
		level.ground = ground.AddComponent<D2dDestructible>();
		level.ground.AlphaTex = tex;
		return level;
	}

	// ------------------------------------------------------------------ supply box and bomb

	/// <summary>A box that falls (solid collider) and opens when a character touches it (larger trigger).
	/// The supply box is an inactive template (World.DoDrop activates its clones); the bomb is live when placed.</summary>
	static DropBox Box(string name, bool fake)
	{
		GameObject go = Obj(name, (Transform)null, fake);
		// Frozen rotation keeps the box upright as it falls and lands.
		go.AddComponent<Rigidbody2D>().freezeRotation = true;
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
		trigger.isTrigger = true;
		// The trigger reaches 0.2 past each side of the 0.8 solid box, so a character overlaps it
		// while resting against the box.
		trigger.size = new Vector2(1.2f, 1.2f);
		DropBox box = go.AddComponent<DropBox>();
		box.fakeBox = fake;
		// Only the bomb gets an explosion effect.
		if (fake) box.explosionEffect = Effect("BombExplosionEffect");
		return Host.MakePrefab(box);
	}

	// ------------------------------------------------------------------ characters

	static readonly string[] HeadParts = { "Eyebrows", "Eye", "Mouth", "Beard", "Helmet", "Glasses", "Mask", "Hair" };

	/// <summary>A character prefab, inactive until the spawn sequence places it: feet at the root, a body box
	/// and a head circle tagged "Player", sensors for the ground and for walls, the outfit renderers, the
	/// bow (ArrowStart), effects and the jetpack.</summary>
	static Controller Character(string name, DropBox bomb, bool bot, bool networked)
	{
		// The root is the feet; it starts inactive and is tagged so that it is found as a player.
		GameObject root = Obj(name, (Transform)null, false);
		root.tag = "Player";
		root.AddComponent<Rigidbody2D>().freezeRotation = true;
		Controller c = root.AddComponent<Controller>();
		c.animator = root.AddComponent<Animator>();
		c.animator.AddTransition(Animator.AnyState, "AimBow", "BowAimed");
		c.animator.AddTransition("BowAimed", "FireBow", "Idle");
		c.isBot = bot;
		c.maxSpeed = 5;
		c.accel = 50;
		c.jumpPower = 350; // force over one physics step: about 7 units/s up, a 2.5 unit jump while held

		// The body box, centred at 0.55 with height 1.1, spans 0 to 1.1 above the feet. The head
		// circle at 1.3 with radius 0.28 spans 1.02 to 1.58, overlapping the body's top slightly.
		c.Body = Child(root, "Body", 0, 0.55f).transform;
		c.Head = Child(root, "Head", 0, 1.3f).transform;
		BoxCollider2D body = c.Body.gameObject.AddComponent<BoxCollider2D>();
		body.size = new Vector2(0.8f, 1.1f);
		CircleCollider2D head = c.Head.gameObject.AddComponent<CircleCollider2D>();
		head.radius = 0.28f;
		c.bodyCollider = body;
		c.headCollider = head;
		// The colliders' own objects are tagged "Player" too, so a hit on either part is
		// recognised as a player.
		c.Body.tag = c.Head.tag = "Player";
		c.ArrowStart = Child(root, "ArrowStart", -0.6f, 1.0f).transform; // the bow side: characters face left at scale x > 0

		// Ground sensor: a trigger at the feet and a ray down; the hill sensors sit behind and in front.
		GroundDetection ground = root.AddComponent<GroundDetection>();
		ground.groundSensors = Child(root, "GroundSensor", 0, 0.3f);
		BoxCollider2D feet = ground.groundSensors.AddComponent<BoxCollider2D>();
		feet.isTrigger = true;
		// Centred at 0.3 with height 0.62, the feet trigger spans -0.01 to 0.61, reaching just
		// below the root.
		feet.size = new Vector2(0.7f, 0.62f);
		// Because characters face left at positive scale, +0.3 is behind and -0.3 is in front.
		ground.hillAssistSensors = new[] { Child(root, "HillSensorBack", 0.3f, 0.3f), Child(root, "HillSensorFront", -0.3f, 0.3f) };
		AirbornCollisionDetection air = root.AddComponent<AirbornCollisionDetection>();
		air.sensors = Child(root, "WallSensors");
		air.sensors.AddComponent<AudioSource>();
		// The wall probes sit at the feet level (0.3) and the head level (1.2) and look 0.5 units
		// out.
		air.sensorLocations = new[] { Child(air.sensors, "WallSensorLow", 0, 0.3f), Child(air.sensors, "WallSensorHigh", 0, 1.2f) };
		air.maxDist = 0.5f;

		// Outfit: every CharacterParts renderer, head pieces under the head, the rest under the body.
		CharacterOutfitManager outfit = root.AddComponent<CharacterOutfitManager>();
		outfit.outfits = GameAssets.outfits;
		if (networked) outfit.outfitN = root.AddComponent<CharacterOutfitNetworked>();
		else outfit.outfit = root.AddComponent<CharacterOutfit>();
		// Each public SpriteRenderer field of CharacterParts gets a child renderer named after the
		// field; names listed in HeadParts go under Head, all others under Body.
		foreach (FieldInfo f in typeof(CharacterParts).GetFields().Where(f => f.FieldType == typeof(SpriteRenderer)))
			f.SetValue(outfit.parts, Child<SpriteRenderer>((HeadParts.Contains(f.Name) ? c.Head : c.Body).gameObject, f.Name));
		outfit.parts.Hair.gameObject.AddComponent<SpriteMask>();
		outfit.parts.HelmetMask = Child<SpriteMask>(c.Head.gameObject, "HelmetMask");
		// HandL, HandR and FingerL are read from parts, so this must follow the loop that fills
		// them.
		outfit.skinParts = new[] { Child<SpriteRenderer>(c.Head.gameObject, "Face"), outfit.parts.HandL, outfit.parts.HandR, outfit.parts.FingerL };

		// The jetpack sits at +0.4, away from the bow side at -0.6.
		GameObject jetpack = Child(c.Body.gameObject, "Jetpack", 0.4f, 0);
		c.JetpackParts = new[] { Child<SpriteRenderer>(jetpack, "JetpackTank"), Child<SpriteRenderer>(jetpack, "JetpackNozzle", 0, -0.3f) };
		// The flame and the state effects start inactive.
		c.jetpackEffect = Child(jetpack, "JetpackFlame", 0, -0.6f, false);
		c.DizzyEffect = Child(c.Head.gameObject, "DizzyEffect", 0, 0.4f, false);
		c.CharmedEffect = Child(c.Head.gameObject, "CharmedEffect", 0, 0.4f, false);
		c.ControlledEffect = Child(c.Head.gameObject, "ControlledEffect", 0, 0.4f, false);
		c.BombPrefab = bomb.gameObject;

		if (bot) root.AddComponent<BotInput>();
		else root.AddComponent<PlayerInput>().enabled = false; // Controller.TurnStart enables it on its turn
		root.AddComponent<KeepOutOfMap>();
		// This runs last, so every child created above, inactive ones included, ends up on the
		// Player layer.
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = PlayerLayer;
		return Host.MakePrefab(c);
	}

	/// <summary>The health and shield bars over a character's head (inactive until it spawns).</summary>
	static GameObject HealthCanvas()
	{
		GameObject go = Obj("HealthCanvas", (Transform)null, false);
		go.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
		// The bars float 2.1 above the feet, above the head's top edge at 1.58.
		go.AddComponent<FollowTarget>().offset = V(0, 2.1f);
		go.AddComponent<UpdateHealth>().bar = Add<UIProgressBar>("HealthBar", go);
		go.AddComponent<UpdateShield>().bar = Add<UIProgressBar>("ShieldBar", go);
		return Host.MakePrefab(go);
	}

	// ------------------------------------------------------------------ arrows

	/// <summary>The prefab of one arrow type: a thin box flying along its up axis with BallisticMotion,
	/// RotateToVelocity doing the damage and the type's own effect on impact.</summary>
	static GameObject Arrow(ArrowInfo info)
	{
		// The name is the last segment of the Prefab path plus "Arrow", so arrow types with
		// different paths get different blast names.
		string name = Path.GetFileName(info.Prefab) + "Arrow";
		GameObject go = Obj(name);
		go.tag = "Arrow";
		go.layer = ArrowLayer;
		go.AddComponent<Rigidbody2D>().freezeRotation = true;
		BoxCollider2D col = go.AddComponent<BoxCollider2D>();
		// A thin box, long along local y, matching flight along the up axis.
		col.size = new Vector2(0.1f, 0.5f);
		col.enabled = false; // Controller.FireArrow enables it once the arrow is placed
		go.AddComponent<BallisticMotion>();
		RotateToVelocity rtv = go.AddComponent<RotateToVelocity>();
		rtv.Damage = info.Damage;

		// durations count turns; OnImpact destroys the arrow on impact unless told otherwise.
		void State(CharacterStates state, int turns) { rtv.appliedState = state; rtv.appliedStateDuration = turns; }
		void OnImpact(GameObject effect, bool destroy = true) { rtv.ImpactEffect = effect; rtv.DestroyOnImpact = destroy; }
		// Fuse gives a radius-3 explosion with the arrow's damage. fromImpact chooses whether the
		// delay is counted from the impact (C4) or not (grenade).
		void Fuse(float seconds, bool fromImpact)
		{
			rtv.TimeDelayedEffect = Blast(name + "Blast", 3, info.Damage, DamageSource.EXPLOSION);
			rtv.TimeDelayedDuration = seconds;
			rtv.TimeDelayStartOnImpact = fromImpact;
			rtv.DestroyOnTimeDelay = true;
			rtv.TimeDelayedFuseEffect = Child(go, "Fuse", 0, -0.25f);
		}
		// The match is on exact type strings; any type not listed keeps only the base damage set
		// above.
		switch (info.type)
		{
			case "ExplosiveArrow": OnImpact(Blast("ExplosionBlast", 2.5f, info.Damage, DamageSource.EXPLOSION)); break;
			case "NukeArrow": rtv.damagetype = DamageSource.NUKE; OnImpact(Blast("NukeBlast", 6, info.Damage, DamageSource.NUKE)); break;
			case "LandmineArrow": rtv.damagetype = DamageSource.MINE; OnImpact(Blast("LandmineZone", 1, info.Damage, DamageSource.MINE)); break;
			// Passing false keeps the ice arrow in place after impact while its slow zone spreads.
			case "IceArrow": rtv.damagetype = DamageSource.COLD; State(CharacterStates.Frozen, 2); OnImpact(SlowZone("IceZone", 2), false); break;
			case "SmokeArrow": OnImpact(SlowZone("SmokeCloud", 3)); break;
			case "KOArrow": State(CharacterStates.Dizzy, 2); break;
			case "Cupid's Arrow": State(CharacterStates.Charmed, 2); break;
			case "PuppetMasterArrow": State(CharacterStates.Controlled, 1); break;
			// 999 turns.
			case "PotionArrow": rtv.damagetype = DamageSource.POISON; State(CharacterStates.Infected, 999); OnImpact(Blast("PoisonCloud", 2, 5, DamageSource.POISON, true)); break;
			case "Molitov's Arrow": rtv.damagetype = DamageSource.FIRE; State(CharacterStates.Burning, 1); OnImpact(FireBomb()); break;
			// The teleport effect is a prefab built inline with only TeleportCurrentPlayer on it.
			case "TeleportArrow": OnImpact(Host.MakePrefab(new GameObject("TeleportEffect")).AddComponent<TeleportCurrentPlayer>().gameObject); break;
			case "BeeHiveArrow":
				rtv.damagetype = DamageSource.BEES;
				OnImpact(Blast("BeeSwarm", 1.5f, 5, DamageSource.BEES, true));
				// ImpactEffect is now the BeeSwarm prefab, so every swarm clone also chases
				// players.
				rtv.ImpactEffect.AddComponent<ChasePlayer>();
				break;
			// The C4 sticks where it first hits, and its 3-second fuse starts from that impact.
			case "C4Arrow": go.AddComponent<StickToFirstImpact>(); Fuse(3, true); break;
			case "GrenadeArrow": Fuse(3, false); break;
		}
		return Host.MakePrefab(go);
	}

	/// <summary>The Molotov's impact: a burst and flames that burn whoever stands in them.</summary>
	static GameObject FireBomb()
	{
		GameObject flame = Blast("Flame", 0.6f, 5, DamageSource.FIRE, true);
		// The flame gets a kinematic body so that it does not fall, and it spreads through
		// SpreadToNewImpacts.
		flame.AddComponent<Rigidbody2D>().isKinematic = true;
		flame.AddComponent<SpreadToNewImpacts>();
		GameObject go = new GameObject("FireBomb");
		FireBomb bomb = go.AddComponent<FireBomb>();
		// A 10-damage burst first, then 5 flames with a spread of 4, each a repeating 5-damage
		// blast.
		bomb.initialExplosion = Blast("FireBurst", 2, 10, DamageSource.FIRE);
		bomb.fireEffect = flame;
		bomb.flameCount = 5;
		bomb.spread = 4;
		return Host.MakePrefab(go);
	}

	// ------------------------------------------------------------------ HUD

	static HUDController Hud()
	{
		GameObject go = Obj("HUD");
		go.AddComponent<Canvas>();
		HUDController hud = go.AddComponent<HUDController>();
		// The GameController object is the target of the item and jump buttons.
		GameController buttons = Add<GameController>("GameController", go);

		// Bottom bar: current item (with its use button) and arrow, counts, turn and menu buttons.
		hud.itemImage = Add<Image>("ItemIcon", go);
		hud.itemCount = Label("ItemCount", go, "0");
		hud.arrowImage = Add<Image>("ArrowIcon", go);
		hud.arrowCount = Label("ArrowCount", go, "0");
		Button item = Button("ItemButton", go, buttons, "ItemButtonDown"); // a click is a press and a release
		item.onClick.AddPersistentListener(buttons, "ItemButtonUp");
		hud.ItemButton = item.gameObject;
		hud.ItemButtonIcon = Add<Image>("ItemButtonIcon", item.gameObject);
		Button jump = Button("JumpButton", go, buttons, "JumpCommand");
		jump.onClick.AddPersistentListener(buttons, "JumpCommandUp");
		// The same method takes true or false to open the item or the arrow inventory.
		Button("ItemsButton", go, hud, "ShowInventory", true);
		Button("ArrowsButton", go, hud, "ShowInventory", false);
		Button("ForfeitButton", go, hud, "ForfeitRemainingTurn");
		Button("MenuButton", go, hud, "ShowInGameMenu");
		Add<JoystickInput>("Joystick", go).gameObject.AddComponent<UIJoystick>();

		hud.mainHealthBar = Add<UpdateHealth>("HealthDisplay", go);
		hud.mainHealthBar.bar = Add<UIProgressBar>("MainHealthBar", hud.mainHealthBar.gameObject);
		hud.mainShieldBar = Add<UpdateShield>("ShieldDisplay", go);
		hud.mainShieldBar.bar = Add<UIProgressBar>("MainShieldBar", hud.mainShieldBar.gameObject);
		UpdateJemsDisplay gems = Add<UpdateJemsDisplay>("GemDisplay", go);
		gems.db = GameAssets.playerInfo;
		// The gem display and the HUD share one label.
		gems.text = hud.jemCount = Label("GemCount", gems.gameObject, "0");
		hud.gameTimer = Add<TimerManager>("Timer", go);
		hud.gameTimer.gameObject.AddComponent<Animator>();
		ShotStatistics shot = Add<ShotStatistics>("ShotStatistics", go);
		shot.background = Obj("ShotPanel", shot.gameObject);
		shot.AngleText = Label("ShotAngle", shot.background);
		shot.PowerText = Label("ShotPower", shot.background);

		// The death entry is inactive under DeathFeed and is kept in deathInfoPrefab as a
		// template.
		DeathInfo death = Add<DeathInfo>("DeathInfo", Obj("DeathFeed", go), false);
		death.playerName = Label("DeathPlayerName", death.gameObject);
		death.playerDeath = Label("DeathDescription", death.gameObject);
		hud.deathInfoPrefab = death;

		hud.PlayerReady = Add<PlayerReadyWindowManager>("PlayerReady", go);
		hud.PlayerReady.playerName = Label("ReadyPlayerName", hud.PlayerReady.gameObject);
		hud.PlayerReady.PlayerCount = Label("ReadyPlayerCount", hud.PlayerReady.gameObject);
		hud.PlayerReady.GemCount = Label("ReadyGemCount", hud.PlayerReady.gameObject);
		hud.PlayerReady.OkButton = Button("ReadyButton", hud.PlayerReady.gameObject, hud, "PlayerReadyDone").gameObject;

		// The game-over window starts inactive, and its stats labels live under a separate
		// StatsPage.
		GameOverWindow over = Add<GameOverWindow>("GameOver", go, false);
		over.winner = Label("GameOverWinner", over.gameObject);
		over.StatsPage = Obj("GameOverStats", over.gameObject);
		over.time = Label("GameOverTime", over.StatsPage);
		over.kills = Label("GameOverKills", over.StatsPage);
		over.jems = Label("GameOverGems", over.StatsPage);
		Button("GameOverStatsButton", over.gameObject, over, "ShowStats");
		Button("GameOverRestartButton", over.gameObject, hud, "RestartGame");
		Button("GameOverExitButton", over.gameObject, hud, "ExitGame");
		hud.gameOverWindow = over;

		hud.InGameMenu = Obj("InGameMenu", go);
		Button("ResumeButton", hud.InGameMenu, hud, "HideInGameMenu");
		Button("SettingsButton", hud.InGameMenu, hud, "ShowInGameSettings");
		Button("RestartButton", hud.InGameMenu, hud, "RestartGame");
		Button("ExitButton", hud.InGameMenu, hud, "ExitGame");
		SettingsWindowManager settings = Add<SettingsWindowManager>("InGameSettings", go);
		settings.mixer = Mixer;
		settings.masterSlider = Slider("MasterVolume", settings.gameObject, -80, 0, 0, settings, "MasterVolChanged");
		settings.musicSlider = Slider("MusicVolume", settings.gameObject, -80, 0, 0, settings, "MusicVolChanged");
		settings.sfxSlider = Slider("SfxVolume", settings.gameObject, -80, 0, 0, settings, "SfxVolChanged");
		Button("CloseSettingsButton", settings.gameObject, hud, "HideInGameSettings");
		hud.InGameSettings = settings.gameObject;

		// The inventory is built last, under the HUD.
		Inventory(hud, go);
		return hud;
	}

	/// <summary>The inventory window: arrow and item tabs with a slot per arrow and item of the databases,
	/// the selected entry's details and the equip button.</summary>
	static void Inventory(HUDController hud, GameObject parent)
	{
		GameObject go = Obj("Inventory", parent);
		InventoryManager manager = go.AddComponent<InventoryManager>();
		ToggleGroup group = go.AddComponent<ToggleGroup>();
		// Tab builds one page with a slot per database entry. Each slot's Test_UIItemSlot_Assign
		// gets the entry's ID and a count label. The tab joins the shared ToggleGroup, which lets
		// only one tab be on at a time.
		UITab Tab(string name, string page, UIItem[] entries, bool on)
		{
			GameObject content = Obj(page, go);
			content.AddComponent<HideItemsWithZeroCount>();
			foreach (UIItem entry in entries)
			{
				string slotName = "Slot_" + Clean(entry.Name);
				GameObject slotObject = Obj(slotName, content);
				slotObject.AddComponent<Button>();
				UIItemSlot slot = slotObject.AddComponent<UIItemSlot>();
				Test_UIItemSlot_Assign assign = slotObject.AddComponent<Test_UIItemSlot_Assign>();
				assign.slot = slot;
				assign.assignItem = entry.ID;
				assign.itemCount = Label(slotName + "Count", slotObject, "0");
				slotObject.AddComponent<SlotSelectionHelper>();
			}
			UITab tab = Add<UITab>(name, go);
			tab.isOn = on;
			tab.targetContent = content;
			tab.group = group;
			return tab;
		}
		// The arrows tab starts on.
		hud.UiArrowsTab = Tab("ArrowsTab", "ArrowsPage", GameAssets.arrows.data, true);
		hud.UiItemsTab = Tab("ItemsTab", "ItemsPage", GameAssets.items.data, false);
		manager.itemName = Label("InventoryItemName", go);
		manager.itemImage = Add<Image>("InventoryItemIcon", go);
		manager.itemDesc = Label("InventoryItemDescription", go);
		manager.itemCount = Label("InventoryItemCount", go);
		// The equip button is created inline, and its label child holds the text "Equip".
		manager.equipButtonText = Label("EquipButtonText", Button("EquipButton", go, manager, "EquipItem").gameObject, "Equip");
		Button("CloseInventoryButton", go, hud, "HideInventory");
		hud.Inventory = go;
		hud.inventoryManager = manager;
	}
}
