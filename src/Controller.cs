using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public partial class Controller : NetworkBehaviour
{
	public CharacterStates curState;
	CharacterStates lastState;
	public Dictionary<DamageSource, float> lastAreaDamagedTimes = new Dictionary<DamageSource, float>();
	public int stateDuration;
	public string teamName = "None";

	//Character controller independant.
	public Animator animator;
	Rigidbody2D rb;
	GroundDetection grounded;
	AirbornCollisionDetection airbornCollisionDetection;

	public bool isBot; //Is this character controlled by the AI(BotInput), or by the player(PlayerInput).
	[SyncVar]
	public bool AimBow;
	[SyncVar]
	bool isBowAiming;
	[SyncVar]
	bool readyToFire;
	[SyncVar]
	public bool FireBow;
	[SyncVar]
	public Vector3 AttackVector;
	[SyncVar]
	public bool facingLeft = true;
	[SyncVar]
	public bool Dead;
	[SyncVar]
	public bool IsMyTurn;
	[SyncVar]
	public bool JetpackOn;
	public int livesRemaining;

	/// <summary>
	/// Jetpack boost object
	/// </summary>
	public GameObject jetpackEffect;

	public GameObject arrowPrefab;

	public bool gameHost;

	public DranoDex.ArrowInfo[] myArrows;
	public DranoDex.ItemInfo[] myItems;
	public DranoDex.ArrowInfo currentArrow;
	public DranoDex.ItemInfo currentItem;

	/// <summary>
	/// The arrow's starting point in the scene.
	/// </summary>
	public Transform ArrowStart;
	/// <summary>
	/// The character's head.
	/// </summary>
	public Transform Head;
	/// <summary>
	/// The character's body.
	/// </summary>
	public Transform Body;
	/// <summary>
	/// The rate at which horizontal movement accelerates AFTER achieving max speed. Movement before it is determined by the player.
	/// </summary>
	public float accel = .1f;
	/// <summary>
	/// The speed at which the character can accelerate to max speed.
	/// </summary>
	public float speed = 10;
	/// <summary>
	/// The amount of upward force applied when a player initially jumps.
	/// </summary>
	public float jumpPower = .5f;
	/// <summary>
	/// The amount of upward force applied when a jetpack is in operation.
	/// </summary>
	public float jetPackPower = 1000;
	/// <summary>
	/// The character's max horizontal speed.
	/// </summary>
	public float maxSpeed = 10;
	/// <summary>
	/// The current horizontal movement control value.
	/// </summary>
	public float horizAxis;
	/// <summary>
	/// Holds whether the character is currently initiating a jump or not.
	/// </summary>
	public bool jump; //Do we have to initiate the jump or not.
	/// <summary>
	/// The character's max health
	/// </summary>
	public float maxHealth= 100;
	/// <summary>
	/// The character's current<see cref="maxHealth"/>
	/// </summary>
	public float health= 100;
	/// <summary>
	/// if a character has a shield, this value increments the characters health before causing and damage
	/// </summary>
	public float shield = 0;
	/// <summary>
	/// Sound Effects characters make when walking around or landing after a jump or falling.
	/// Spaces between playing them are semi-random with the shorter end being <see cref="runThreshold"/>
	/// </summary>
	public AudioClip[] footstepSfx;
	/// <summary>
	/// The audio source used to play footsteps.
	/// </summary>
	public AudioSource foostepAudioSource;
	/// <summary>
	/// The GameObject spawned as a child of the player when they are dizzy.
	/// </summary>
	public GameObject DizzyEffect;
	/// <summary>
	/// The GameObject spawned as a child of the player when they are charmed.
	/// </summary>
	public GameObject CharmedEffect;
	/// <summary>
	/// The SpriteRenderers for the character's jetpack on the back of the player. Enables and disables with <see cref="currentItem"/>
	/// </summary>
	public SpriteRenderer[] JetpackParts;
	/// <summary>
	/// The Object applied when a character is being controlled, this also disables player input and applies it to the other object.
	/// This object's effect is removed on <see cref="TurnStart"/> and <see cref="TurnEnd"/>
	/// </summary>
	public GameObject ControlledEffect;
	/// <summary>
	/// The player must exceed this move value for the Run animation to play of character.
	/// This stops animations when sliding downhill.
	/// </summary>
	public float runThreshold = 0.2f;
	/// <summary>
	/// The local x scale of the character when not facing left. Facing left is opposite scale.
	/// </summary>
	float defaultScale;
	bool OutOfControl = false;
	/// <summary>
	/// Contains the character's body trigger collider.
	/// </summary>
	public Collider2D bodyCollider;
	/// <summary>
	/// Contains the character's head trigger collider.
	/// </summary>
	public Collider2D headCollider;
	/// <summary>
	/// The amount of jems this character has collected all session long.
	/// </summary>
	public long jemsCollected;
	/// <summary>
	/// The amount of kills this character has compiled this session.
	/// </summary>
	public int kills;
	/// <summary>
	/// Contains possible a controlled character's input if the player is using the Controlled state.
	/// </summary>
	public Controller controlling;
	/// <summary>
	/// The duration of the current character's turn.
	/// </summary>
	public float turnTime = 15;
	/// <summary>
	/// The amount of time this player has remaining before their turn runs out.
	/// </summary>
	public float timeRemaining;
	/// <summary>
	/// Whether or not this player's time is currently counting down.
	/// </summary>
	public bool timeCountdown;

	bool OriginalSkinColorSet = false;
	bool speedBoosting = false;
	int speedBoostStartCount = 0;
	float speedBoostTime = 0;
	public float speedBoostDrainSpeed = 4;

	bool jetpackBoosting = false;
	int JetpackBoostStartCount = 0;
	float jetpackBoostTime = 0;
	public float jetpackDrainSpeed = 4;

	public Color ZombieEyeColor = new Color(1, 0, 0);
	public Color ZombieSkinColor = new Color(0, 1, 0);
	public Color FrozenSkinColor = new Color(0.35f, 0.35f, 1.0f);
	public Color SlowedSkinColor = new Color(0.6f, 0.6f, 1.0f);
	Vector3 lastPos = new Vector3();

	DranoDex.SavedCharacter backupOutfit = null;
	bool backupOutfitOn = false;

	public GameObject BombPrefab;
	public float BombDropOffset = 5;

	public List<GameObject> StuckEffects = new List<GameObject>();

	Transform spawnPos;
	bool Dropping;

	#region NetworkServerCalls
	[ClientRpc]
	public void RpcFocusCamera()
	{
		World.globals.FocusCamera(this.transform);
	}

	[ClientRpc]
	public void RpcFocusCameraFast()
	{
		World.globals.FocusCameraFast(this.transform);
	}

	[ClientRpc]
	public void RpcPlayerStartTurn()
	{
		World.globals.hud.SetCurrentItem(GetCurrentArrow());
		World.globals.hud.SetCurrentItem(GetCurrentItem());
		World.globals.hud.SetCurrentPlayer(this);

		World.globals.FocusCamera(this.transform);

		World.globals.currentPlayer = this;

		if (isLocalPlayer == true)//if its the server, or if it's their turn
		{
			World.globals.hud.ShowPlayerReady(true);
		}
		else//its not there turn :(
		{
			World.globals.hud.ShowPlayerReady(false);
		}
	}

	[ClientRpc]
	public void RpcPlayerTurnStarted()
	{
		World.globals.hud.GameStarted = true;
		World.globals.hud.PlayerReady.gameObject.SetActive(false);

		TurnStart();
		World.globals.hud.gameTimer.ResetTimer();//have the timer display the full timer own
	}

	[ClientRpc]
	public void RpcSetTimeRemaining(float timeRemaining)
	{
		SetTimeRemaining(timeRemaining);
	}

	[Command]
	public void CmdPlayerTurnStarted()
	{
		RpcPlayerTurnStarted();//call this on clients
	}
	#endregion

	[ClientRpc]
	public void RpcPlayerEndTurn()
	{
		TurnEnd();
	}

	public void ConsumeItem(DranoDex.ItemInfo item)
	{
		if (item.Consumable == true && item.Count > 0)
		{
			if (item.Name == "Health")
			{
				// A health pack heals half the current player's max health and is capped at that
				// max; the shield refills to that max.
				health += World.globals.currentPlayer.maxHealth / 2;
			}
			else if (item.Name == "Shield")
			{
				shield = World.globals.currentPlayer.maxHealth;
			}
			else if (item.Name == "ExtraLife")
			{
				livesRemaining++;
			}
			item.Count--;

			if (health > World.globals.currentPlayer.maxHealth)
				health = World.globals.currentPlayer.maxHealth;
		}
	}

	public void RegisterComplete()
	{
		BotInput bot = GetComponent<BotInput>();
		if (bot != null)
		{
			foreach (DranoDex.ArrowInfo a in myArrows)
			{
				if (a.type.Equals(bot.brain.SpecialWeapon) || bot.brain.SpecialWeapon.Equals("Random"))
				{
					// Bots get 10 of their special arrow, or of every arrow when the special is
					// Random; the last match becomes the current one.
					a.Count = 10;
					SetCurrentItemByID(a.ID);
				}

			}

			foreach (DranoDex.ItemInfo a in myItems)
			{
				if (a.type == bot.brain.SpecialItem && a.Consumable == false)
				{
					a.Count = a.MaxCount;
					SetCurrentItemByID(a.ID);
				}
			}


			if (bot.brain.SpecialItem == "ExtraLife")
			{
				// Eight more lives are added, for ten in total as the comment notes.
				livesRemaining += 8;//10 lives for ai with special item
			}
			else if (bot.brain.SpecialItem == "Shield")
			{
				shield = maxHealth;
			}

		}

	}

	public void SetFirstValidArrow()
	{

		for (int i = 0; i < myArrows.Length; i++)
		{

			if (myArrows[i].Count > 0)
			{
				currentArrow = myArrows[i];
				break;
			}
		}
	}

	public void SetCurrentItemByID(int id)
	{
		for (int i = 0; i < myArrows.Length; i++)
		{
			if (myArrows[i].ID == id)
			{
				currentArrow = myArrows[i];
			}
		}

		for (int i = 0; i < myItems.Length; i++)
		{
			if (myItems[i].ID == id)
			{
				currentItem = myItems[i];

			}
		}
	}

	public DranoDex.UIItem GetItemByID(int id)
	{
		for (int i = 0; i < myArrows.Length; i++)
		{
			if (myArrows[i].ID == id)
			{
				return myArrows[i];
			}
		}

		for (int i = 0; i < myItems.Length; i++)
		{
			if (myItems[i].ID == id)
			{
				return myItems[i];
			}
		}

		return null;
	}

	[ClientRpc]
	public void RpcGameOver(string winner, string time, string kills, string jems)
	{
		GameOver(winner, time, kills, jems);
	}

	public void GameOver(string winner, string time, string kills, string jems)
	{
		World.globals.hud.gameOverWindow.winner.text = winner;
		World.globals.hud.gameOverWindow.time.text = time;
		World.globals.hud.gameOverWindow.jems.text = jems;
		World.globals.hud.gameOverWindow.kills.text = kills;
		World.globals.hud.gameOverWindow.gameObject.SetActive(true);
	}

	//make sure each client has the current player's outfit, call this after spawn so networkidentity is valid.
	[ClientRpc]
	public void RpcSetOutfit(DranoDex.SavedCharacter c)
	{
		CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
		com.SetOutfit(c);
	}

	//make sure each client knows about the updated item info db, also do this post spawn
	[ClientRpc]
	public void RpcSetItemInfo(DranoDex.SavedItemInfo ItemInfoDb)
	{
		World.globals.db.items.SetItemInfo(ItemInfoDb, false);
	}

	public void OnMultiplayerCharacterSpawn()
	{
		if (isServer == true)
		{
			DranoDex.SavedItemInfo itemDataCopy = new DranoDex.SavedItemInfo();
			itemDataCopy.data = World.globals.db.items.data;
			RpcSetItemInfo(itemDataCopy);
		}
	}

	public void SetPlayerIndex(int idx)
	{
		CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();

		// Each player gets two sorting slots, so the mask range from order-1 to order stays clear
		// of the next player's.
		com.parts.Hair.sortingOrder = 260 + idx * 2;
		SpriteMask mask = com.parts.Hair.gameObject.GetComponent<SpriteMask>();
		mask.frontSortingOrder = com.parts.Hair.sortingOrder;
		mask.backSortingOrder = com.parts.Hair.sortingOrder - 1;

	}

	public DranoDex.ArrowInfo GetCurrentArrow()
	{
		return currentArrow;
	}

	public DranoDex.ItemInfo GetCurrentItem()
	{
		return currentItem;
	}

	// Use this for initialization
	void Start ()
	{
		defaultScale = transform.localScale.x;
		rb = GetComponent<Rigidbody2D>();
		grounded = GetComponent<GroundDetection>();

		airbornCollisionDetection = GetComponent<AirbornCollisionDetection>();


		if (isLocalPlayer == true && World.globals.db.rules.data.playType != DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
		{
			World.globals.FocusCamera(this.transform);
		}

	}

	public void StartControlled()
	{
		StartTimer();
		PlayerInput pi = GetComponent<PlayerInput>();
		if (pi != null)
		{
			pi.enabled = true;
		}

		// Being controlled also uses up one turn of the Controlled state.
		stateDuration--;

		World.globals.FocusCamera(transform);
	}

	public void StartControlling(Controller c)
	{
		controlling = c;
		c.StartControlled();
		World.globals.hud.SetCurrentPlayer(c);

		PlayerInput pi = GetComponent<PlayerInput>();
		if (pi != null)
		{
			pi.enabled = false;
		}
	} 

	public void TurnStart()
	{
		RemoveCharacterState(CharacterStates.Controlled);

		// The real outfit is saved once, before any disguise can be worn.
		if (backupOutfit == null)
		{
			
			CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
			backupOutfit = com.GetSavedCharacter();
		}

		if (backupOutfitOn == true)
		{
			CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
			com.SetOutfit(backupOutfit);
			backupOutfitOn = false;

			// 9005 is the item ID this code treats as the disguise.
			DranoDex.ItemInfo item = (GetItemByID(9005) as DranoDex.ItemInfo);
			if (item != null)
				item.Count -= 1;//use up the disguise that was worn last turn
		}

		StartTimer();

		if (curState != CharacterStates.Undead)
		{
			PlayerInput pi = GetComponent<PlayerInput>();
			if (pi != null)
			{
				pi.enabled = true;
			}
		}

		// An undead character still takes turns even though Dead is set.
		if (Dead == false || curState == CharacterStates.Undead)
		{
			NetworkIsMyTurn = true;
		}
	}

	public void TurnEnd()
	{
		if (controlling != null)
		{
			controlling.RemoveCharacterState(CharacterStates.Controlled);
			controlling = null;
		}

		PlayerInput pi = GetComponent<PlayerInput>();
		if (pi != null)
		{
			pi.enabled = false;
		}

		NetworkIsMyTurn = false;

		// State duration counts turns and drops once per TurnEnd; Infected and Undead never expire
		// this way.
		stateDuration--;
		if (stateDuration <= 0)
		{//refresh character's state if it runs out
			stateDuration = 0;
			if (!(curState == CharacterStates.Infected || curState == CharacterStates.Undead))
			{
				curState = CharacterStates.Normal;
			}
		}

		JetpackBoostOff();//turn off the jetpack's booster if it is on
	}

	IEnumerator EndDeadPlayerTurn()
	{
		//pause for some time and then end the players turn
		yield return new WaitForSeconds(2f);

		if (World.globals.currentPlayer == this)
		{//only if it is still this player's turn
			TimeUp();
		}
	}

	public void PlayerDied()
	{
		if (World.globals.currentPlayer == this)//if we just died on our OWN turn
		{
			StartCoroutine(EndDeadPlayerTurn());
		}
	}

	public void Damage(float ammount, DamageSource source)
	{
		float health_before = health;

		// A shield absorbs the whole hit even when the hit is larger than the shield; health is
		// untouched until the shield reaches 0 or below.
		if (shield > 0)
		{
			shield -= ammount;
		}
		else
		{
			health -= ammount;
		}

		// Health at or below 0 is death, as in Update; the message appears only for the hit that
		// crosses from positive.
		if (health <= 0)
		{

			string death_description = "Died a painful death";

			switch (source)
			{
				case DamageSource.COLD:
					death_description = "Died from frostbite";
					break;
				case DamageSource.EXPLOSION:
					death_description = "Went out with a bang";
					break;
				case DamageSource.FALL:
					death_description = "Forgot a parachute";
					break;
				case DamageSource.FIRE:
					death_description = "Couldn't take the heat";
					break;
				case DamageSource.LAVA:
					death_description = "Decided to swim with the lava sharks";
					break;
				case DamageSource.MINE:
					death_description = "Decided to wrestle a landmine";
					break;
				case DamageSource.NUKE:
					death_description = "Used to be an adventurer, but took a nuke to the knee";
					break;
				case DamageSource.POISON:
					death_description = "Sucked on too much poison gas";
					break;
				case DamageSource.BEES:
					death_description = "Died from a thousand stings";
					break;
				default:
					break;
			}

			if (health_before > 0)
				World.globals.hud.ShowDeathInfo(this.name, death_description);

		}
	}

	public void footstep()
	{
		//stub
	}

	public void StartTimer()
	{
		timeCountdown = true;
		timeRemaining = turnTime;
	}

	public void SetTimeRemaining(float timeRemaining)
	{
		World.globals.hud.gameTimer.SetTimeLeft(timeRemaining / turnTime);

		// Reaching below zero ends the turn once, because timeCountdown is turned off first.
		if (timeRemaining < 0)
		{
			timeCountdown = false;
				
			TimeUp();
		}
	}

	public void ApplyCharacterState(CharacterStates state, int duration)
	{
		//Single instanced states
		if (curState == CharacterStates.Frozen && state == CharacterStates.Slowed)
		{
			return;
		}

		if (state == CharacterStates.Controlled)
		{
			StartControlled();

			World.globals.currentPlayer.StartControlling(this);
		}

		curState = state;
		stateDuration = duration;
	}

	public void RemoveCharacterState(CharacterStates state)
	{
		if (curState == state)
		{
			curState = CharacterStates.Normal;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (controlling && controlling.Dead)
		{
			World.globals.hud.SetCurrentItem(World.globals.currentPlayer.GetCurrentItem());
			World.globals.hud.SetCurrentItem(World.globals.currentPlayer.GetCurrentArrow());
			controlling = null;
		}

		//calculate how fast the character is moving. (Does not use rigidbody as some don't have one, and some rigidbodies infreqently return an invalid velocity.)
		Vector3 velocity = (transform.position - lastPos) * (1 / Time.deltaTime);
		lastPos = transform.position;

		if (rb.velocity.y < 0)
		{
			// Extra gravity while falling makes descents snappier than ascents.
			rb.velocity += Vector2.up * Physics.gravity * 2.5f * Time.deltaTime;
		}
		else if (rb.velocity.y > 0 && jump == false)
		{
			rb.velocity += Vector2.up * Physics.gravity * 3.5f * Time.deltaTime;
		}

		if (curState == CharacterStates.Controlled)
		{
			ControlledEffect.SetActive(true);
		}
		else
		{
			ControlledEffect.SetActive(false);
		}

		// Fires only on the frame the state becomes Undead, by comparing against lastState, which
		// is set at the end of Update.
		if (lastState != CharacterStates.Undead && curState == CharacterStates.Undead)
		{
			World.globals.FocusCamera(this.transform);

			animator.SetBool("DieBack", false);
			rb.transform.rotation = Quaternion.identity;
			rb.constraints = RigidbodyConstraints2D.FreezeRotation;
			rb.velocity = new Vector2(0, 0);
			velocity = new Vector3(0, 0, 0);
			rb.isKinematic = false;

			if (curState == CharacterStates.Undead)
			{
				CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
				com.SetEyeColor(ZombieEyeColor);
				com.SetSkinColor(ZombieSkinColor);
			}
		}

		if (currentItem != null && currentItem.Name == "Jetpack")
		{
            foreach (SpriteRenderer spriteRenderer in JetpackParts)
            {
                spriteRenderer.enabled = true;
            }
            NetworkJetpackOn = true;
        }
        else
        {
            NetworkJetpackOn = false;
            foreach (SpriteRenderer spriteRenderer in JetpackParts)
            {
                spriteRenderer.enabled = false;
            }
        }

		if (World.globals)
		{
			if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
			{
				if (timeCountdown == true && IsMyTurn == true)
				{
					timeRemaining -= Time.deltaTime;

					SetTimeRemaining(timeRemaining);

					World.globals.hud.gameTimer.SetTimeLeft(timeRemaining / turnTime);
				}

				if (gameHost == true)
				{
					World.globals.playersRemaining = 0;
					for (int i = 0; i < World.globals.allPlayers.Length; i++)
					{
						if (World.globals.allPlayers[i].Dead == false)
						{
							World.globals.playersRemaining++;
						}
					}

				}
			}
			else
			{
				//networked clients have the server control when time is up by server calling tframeimeup and clients recieving the same time update to prevent rubber banding with them pausing/playing the game timer.

				if (timeCountdown == true && isServer == true)
				{
					timeRemaining -= Time.deltaTime;

					RpcSetTimeRemaining(timeRemaining);
				}

			}
			
		}

        Vector3 a = transform.localScale;
		if (facingLeft == true)
		{
			a.x = defaultScale;
		}
        else
		{
			a.x = -defaultScale;
		}

		transform.localScale = a;

		if (World.globals.level.DeathLine)
		{
			if (transform.position.y < World.globals.level.DeathLine.position.y && World.globals.hud.GameStarted == true)
			{
				if (Dead == false)
				{
					animator.SetBool("DieBack", true);
					rb.constraints = RigidbodyConstraints2D.None;

					if (World.globals.level.DeathLineEffect)
					{
						GameObject death = Instantiate(World.globals.level.DeathLineEffect);
						death.transform.position = new Vector3(transform.position.x, World.globals.level.DeathLine.position.y, transform.position.z);
						Destroy(death, 5f);

						World.globals.FocusCameraFast(death.transform);
					}
					else
					{
						World.globals.FocusCameraFast(this.transform);
					}

					World.globals.hud.ShowDeathInfo(this.name, World.globals.level.FallDeathDescription);

					PlayerDied();
				}

				// Dead is set on every frame below the line, but the death effects and PlayerDied
				// run only on the first one because of the Dead check above.
				NetworkDead = true;
				curState = CharacterStates.Normal;
			}
		}

		// Undead characters may sit at zero health without dying again.
		if (health <= 0 && World.globals.hud.GameStarted == true && (curState != CharacterStates.Undead))
		{
			if (Dead == false)
			{
				World.globals.FocusCameraFast(this.transform, 2);

				animator.SetBool("DieBack", true);
				rb.constraints = RigidbodyConstraints2D.None;

				PlayerDied();
			}

			NetworkDead = true;
		}
		else
		{

			if(airbornCollisionDetection.midAirCollisionRight && horizAxis > 0)
			{
				horizAxis = 0;
			}
			if (airbornCollisionDetection.midAirCollisionLeft && horizAxis < 0)
			{
				horizAxis = 0;
			}

			if (DizzyEffect)
			{
				if (curState == CharacterStates.Dizzy)
				{
					DizzyEffect.SetActive(true);
					horizAxis = -horizAxis;
				}
				else
				{
					DizzyEffect.SetActive(false);
				}
			}

			if (CharmedEffect)
			{
				if (curState == CharacterStates.Charmed)
				{
					CharmedEffect.SetActive(true);
					// Charmed walks toward the facing direction at 60% speed; positive x scale is
					// facing left, hence the minus sign.
					horizAxis = -transform.localScale.x * 0.6f;
				}
				else
				{
					CharmedEffect.SetActive(false);
				}
			}

			if (curState == CharacterStates.Frozen)
			{
				// The tint is applied only on entry; the skin colour is saved once, so going from
				// Frozen to Slowed keeps the true original and not the tinted one.
				if (lastState != curState)
				{
					CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
					if (OriginalSkinColorSet == false)
					{
						PlayerOriginalSkinColor = com.GetSkinColor();
					}

					OriginalSkinColorSet = true;

					com.SetSkinColor(Color.Lerp(PlayerOriginalSkinColor, FrozenSkinColor, 0.65f));
				}

				horizAxis = 0;
			}

			if (curState == CharacterStates.Slowed)
			{
				horizAxis *= .4f;
				if (lastState != curState)
				{
					CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
					if (OriginalSkinColorSet == false)
					{
						PlayerOriginalSkinColor = com.GetSkinColor();
					}

					OriginalSkinColorSet = true;

					com.SetSkinColor(Color.Lerp(PlayerOriginalSkinColor, SlowedSkinColor, 0.65f));
				}
			}

			// Leaving either chill state restores the skin saved on first entry.
			if (curState != CharacterStates.Frozen && curState != CharacterStates.Slowed)
			{
				if (lastState == CharacterStates.Frozen || lastState == CharacterStates.Slowed)
				{
					CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
					com.SetSkinColor(PlayerOriginalSkinColor);
				}
			}

			if (curState == CharacterStates.Burning)
			{
				// Burning forces full speed in the current direction, with 0 counting as right.
				if (horizAxis >= 0)
				{
					horizAxis = 1;
				}
				else
				{
					horizAxis = -1;
				}
			}

			if (currentItem.Name == "Wingged Boots" && currentItem.Count > 0)
			{
				if (speedBoosting == false)
				{
					// The start count is captured only on the first boosting frame; speedBoostTime
					// resets when boosting stops, so every new boost measures its drain from the
					// count at that moment.
					speedBoostStartCount = currentItem.Count;
				}

				speedBoosting = true;

				// Drain scales with how hard the stick is pushed, so standing still with boots
				// selected costs nothing.
				speedBoostTime += Time.deltaTime * Math.Abs(horizAxis);

				// Boots charge is recomputed from the count at boost start, not decremented each
				// frame. With a start count of 20 and a drain of 4, one second of full-speed
				// running leaves 16.
				currentItem.Count = (int)(speedBoostStartCount - (speedBoostTime * speedBoostDrainSpeed));
				if(currentItem.Count < 0)
				{
					currentItem.Count = 0;
				}
				World.globals.hud.UpdateItemCount(currentItem);
				horizAxis *= 2;

				World.globals.hud.UpdateItemCount(currentItem);
			}
			else
			{
				speedBoosting = false;
				speedBoostTime = 0;
			}

			// Only the active player, or a character being controlled by them, may move or aim;
			// all others are zeroed every frame.
			if (IsMyTurn == false && curState != CharacterStates.Controlled)
			{
				horizAxis = 0;

				NetworkAimBow = false;
				NetworkisBowAiming = false;
				NetworkFireBow = false;
			}


			if (animator.GetCurrentAnimatorStateInfo(0).IsName("BowAimed"))
			{
				NetworkreadyToFire = true;
			}
			else
			{
				NetworkreadyToFire = false;
			}

			int multiplyAngle = (facingLeft == true) ? 1 : -1;//mulitply the angle by -1 if the character is facing right
			// Angle between the aim and the facing direction, negated when the aim points below
			// horizontal, so the animator receives a signed angle (for example, aiming straight
			// down while facing left gives -90).
			float angle = Vector3.Angle(Vector3.left * multiplyAngle, AttackVector) * ((AttackVector.y < 0f) ? -1 : 1);
			animator.SetFloat("Angle", angle);
			animator.SetFloat("HorizSpeed", Mathf.Abs(velocity.x));
			animator.SetBool("Run", Mathf.Abs(velocity.x) > runThreshold && grounded.grounded == true);
			animator.SetBool("Jump", grounded.grounded == false);

			if (AimBow == true && isBowAiming == false)
			{
				animator.SetTrigger("AimBow");

				NetworkisBowAiming = true;
			}

			if ((FireBow == true) && readyToFire == true)
			{
				animator.SetTrigger("FireBow");

				NetworkAimBow = false;
				NetworkisBowAiming = false;
				NetworkFireBow = false;

				FireArrow();
			}

			if (horizAxis > 0.01)
			{
				if (Dead == false)
				{
					rb.constraints = RigidbodyConstraints2D.FreezeRotation;
				}

				Vector2 vel = rb.velocity; 

				Vector3 theScale = transform.localScale;


				speed += accel*Time.deltaTime;

				// Speed is capped at maxSpeed scaled by stick amount, so a half push tops out at
				// half speed.
				if(speed > (maxSpeed * horizAxis))
				{
					speed = maxSpeed * horizAxis;
				}

				Vector2 newVec = new Vector2(speed, 0); //set our current velocity for the next frame

				if (grounded.grounded)
				{
					newVec = grounded.GetHillAssist() * speed;
				}


				// Keeps the vertical velocity so jumping and falling carry through horizontal
				// control.
				newVec += new Vector2(0, vel.y);//apply gravity, this allows us to jump and not lose our gravity

				NetworkfacingLeft = (false);

				rb.velocity = newVec;

				transform.localScale = theScale;
			}
			else if (horizAxis < -0.01)
			{
				if (Dead == false)
				{
					rb.constraints = RigidbodyConstraints2D.FreezeRotation;
				}

				Vector2 vel = rb.velocity;

				Vector3 theScale = transform.localScale;



				speed -= accel * Time.deltaTime;

				if (speed < (maxSpeed * horizAxis))
				{
					speed = maxSpeed * horizAxis;
				}

				Vector2 newVec = new Vector2(speed, 0); //set our current velocity for the next frame

				if (grounded.grounded)
				{
					// speed is negative here, so it is negated before scaling the hill direction;
					// the hill vector carries the sign.
					newVec = grounded.GetHillAssist() * -speed;
				}


				newVec += new Vector2(0, vel.y);//apply gravity, this allows us to jump and not lose our gravity

				NetworkfacingLeft = (true);

				rb.velocity = newVec;

				transform.localScale = theScale;
			}
			else
			{
				//Stop 
				speed = 0;
				// Only horizontal velocity is cleared, so falling continues.
				Vector2 zerovec = rb.velocity;
				zerovec.x = speed;
				rb.velocity = zerovec;

			}

		}

		// Must stay after every lastState comparison above, since it records this frame's state
		// for the next.
		lastState = curState;

		// Runs every frame on every controller, so a win may trigger game over repeatedly until
		// play stops.
		CheckWinCondition();//check if the game needs to exit after each movement
	}

	public void CheckWinCondition()
	{
		//only call this when we've started playing
		if (World.globals.hud.GameStarted == true && (isServer == true || World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER))//we only need to do check conditions on the server!
		{
			switch (World.globals.db.rules.data.gameType)
			{
				case DranoDex.GameType.DEATHMATCH:
					{
						CheckDeathMatchWin();
						break;
					}

				case DranoDex.GameType.ASSISTED_SUICIDE:
					{
						CheckDeathMatchWin();//basically go ahead and do the same as deathmatch

						break;
					}

				case DranoDex.GameType.TEAM_DEATHMATCH:
					{
						CheckTeamDeathMatchWin();
						break;
					}

				default:
					{
						CheckDeathMatchWin();
						break;
					}
			}
		}
	}

	/// <summary>
	/// Sends the game over to clients, or Locally for single player client.
	/// </summary>
	public void TriggerGameOver(string winner, string time, string kills, string jems)
	{
		if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)//if time for a single player client to end it
		{
			GameOver(winner, time, kills, jems);
		}
		else
		{
			RpcGameOver(winner, time, kills, jems);//clients just get this network thing
		}
	}

	public void CheckTeamDeathMatchWin()
	{
		List<string> teams = new List<string>();
		for (int i = 0; i < World.globals.allPlayers.Length; i++)
		{
			// A dead player with lives left still counts, since they will respawn at the next drop
			// sequence.
			if (World.globals.allPlayers[i].Dead == false || World.globals.allPlayers[i].livesRemaining > 0)
			{
				if (!teams.Contains(World.globals.allPlayers[i].teamName))
				{
					teams.Add(World.globals.allPlayers[i].teamName);
				}
			}
		}//teams

		//winner only if there's a team
		if (teams.Count == 1)
		{
			// Match time is shown from unscaled time since startup, as hours:minutes:seconds.
			TimeSpan t = TimeSpan.FromSeconds(Time.unscaledTime);
			string time = string.Format("{0:D2}:{1:D2}:{2:D2}",
							t.Hours,
							t.Minutes,
							t.Seconds);

			TriggerGameOver(teams[0], time, "N/A", "N/A");
		}
		else if (teams.Count < 1)
		{
			TimeSpan t = TimeSpan.FromSeconds(Time.unscaledTime);
			string time = string.Format("{0:D2}:{1:D2}:{2:D2}",
							t.Hours,
							t.Minutes,
							t.Seconds);

			TriggerGameOver("NOBODY", time, "N/A", "N/A");
		}
	}

	public void CheckDeathMatchWin()
	{
		int alive = 0;
		int kills = 0;
		long gems = 0;
		string winner = String.Empty;
		for (int i = 0; i < World.globals.allPlayers.Length; i++)
		{
			// With one survivor, winner, kills and gems all belong to that player; with several
			// they hold the last scanned player's values but are not used.
			if (World.globals.allPlayers[i].Dead == false || World.globals.allPlayers[i].livesRemaining > 0)
			{
				winner = World.globals.allPlayers[i].name;
				alive++;
				gems = World.globals.allPlayers[i].jemsCollected;
				kills = World.globals.allPlayers[i].kills;
			}
		}

		//winner
		if (alive == 1)
		{
			TimeSpan t = TimeSpan.FromSeconds(Time.unscaledTime);
			string time = string.Format("{0:D2}:{1:D2}:{2:D2}",
							t.Hours,
							t.Minutes,
							t.Seconds);

			TriggerGameOver(winner, time, kills.ToString(), gems.ToString());
		}
		else if(alive < 1)//everyone died at the same time.
		{
			TimeSpan t = TimeSpan.FromSeconds(Time.unscaledTime);
			string time = string.Format("{0:D2}:{1:D2}:{2:D2}",
							t.Hours,
							t.Minutes,
							t.Seconds);

			TriggerGameOver("NOBODY", time, "N/A", "N/A");
		}
	}
    
	public void JumpDown()
	{
		// While controlling another character, the jump goes to that character, though the boots
		// item checked is this player's own.
		Controller jumpOnControlled = this;
		if (controlling)
		{
			jumpOnControlled = controlling;
		}

		if (jumpOnControlled.grounded.grounded == true)
		{
			jump = true;
            if (jumpOnControlled.Dead == false)
            {
                jumpOnControlled.rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            if (currentItem.Name == "Spring Boots" && currentItem.Count > 0)
			{
				currentItem.Count--;
				World.globals.hud.UpdateItemCount(currentItem);
				// Vertical velocity is cleared before the impulse so jump height does not depend
				// on prior motion; spring boots double the force.
				jumpOnControlled.rb.velocity = new Vector2(jumpOnControlled.rb.velocity.x, 0);
				jumpOnControlled.rb.AddForce(new Vector2(0, jumpPower * 2));
			}
			else
			{
				jumpOnControlled.rb.velocity = new Vector2(jumpOnControlled.rb.velocity.x, 0);
				jumpOnControlled.rb.AddForce(new Vector2(0, jumpPower));
			}
		}
	}

	public void JumpUp()
	{
		jump = false;
	}

    //call this per second, longer holds will netween for accuracy
	public void JetpackBoost(float timespan)
	{
		if (JetpackOn == true && Dead == false && currentItem.Name == "Jetpack" && currentItem.Count > 0)
		{
			
			if (jetpackBoosting == false)
			{
				// Captured only when a boost begins; JetpackBoostOff clears jetpackBoosting so the
				// next boost starts from the remaining count.
				JetpackBoostStartCount = currentItem.Count;
			}

			jetpackBoosting = true;

			jetpackBoostTime += timespan;

			// Same drain scheme as the boots: the count is derived from the count when boosting
			// began, minus elapsed boost time times jetpackDrainSpeed, and floored at 0 below.
			currentItem.Count = (int)(JetpackBoostStartCount - (jetpackBoostTime * jetpackDrainSpeed));
			if (currentItem.Count < 0)
			{
				currentItem.Count = 0;
			}

			World.globals.hud.UpdateItemCount(currentItem);

			// Force is scaled by timespan so callers with different call intervals push equally
			// per second.
			rb.AddForce(new Vector2(0, jetPackPower * timespan));

			jetpackEffect.SetActive(true);
		}
	}

	public void JetpackBoostOff()
	{
		jetpackBoosting = false;
		jetpackBoostTime = 0;
		jetpackEffect.SetActive(false);
	}

	public void DeployDisguise()
	{
		if (currentItem.Name == "Disguise" && currentItem.Count > 0)
		{
			CharacterOutfitManager com = gameObject.GetComponent<CharacterOutfitManager>();
			// Int Random.Range excludes the upper bound, so the index always lies within
			// allPlayers.
			int playerIndex = UnityEngine.Random.Range(0, World.globals.allPlayers.Length);

			CharacterOutfitManager copy = World.globals.allPlayers[playerIndex].gameObject.GetComponent<CharacterOutfitManager>();
			DranoDex.SavedCharacter posing = copy.GetSavedCharacter();

			com.SetOutfit(posing);
			// The disguise keeps this player's real name while wearing another player's looks; the
			// random pick can be this player.
			com.SetName(backupOutfit.charName);

			// The disguise is charged at the next TurnStart, when the saved outfit is put back.
			backupOutfitOn = true;


		}
	}

	public void DeployBomb()
	{
		//spawn a big bomb
		if (BombPrefab && currentItem.Name == "Bomb" && currentItem.Count > 0)
		{
			
			GameObject bomb = UnityEngine.Object.Instantiate(BombPrefab);

			DropBox box = bomb.GetComponent<DropBox>();
			if (box)
			{
				// The bomb reuses the drop box and is marked fake, so its random content only
				// serves as bait.
				box.fakeBox = true;

				int usuable_items = 0;
				for (int i = 0; i < World.globals.db.arrows.data.Length; i++)
				{
					if (World.globals.db.arrows.data[i].CanBeFoundInSupplyDrops == true && World.globals.db.arrows.data[i].Locked == false)
					{
						usuable_items++;
					}
				}

				// Arrows take indices 0 to arrow_count-1 of the combined pick range and items take the
				// rest, so one random index can choose from both tables.
				int arrow_count = usuable_items;

				//if we have useable items, these are different from arrows as the first N indexes are arrows, and then following are items
				for (int i = 0; i < World.globals.db.items.data.Length; i++)
				{
					if (World.globals.db.items.data[i].CanBeFoundInSupplyDrops == true && World.globals.db.items.data[i].Locked == false)
					{
						usuable_items++;
					}
				}

				int index = UnityEngine.Random.Range(0, usuable_items);

				DranoDex.UIItem content = null;

				int j = 0;
				if (index < arrow_count)
				{
					// The walk stops once j passes index, so content holds the index-th eligible
					// entry (index 0 gives the first eligible arrow).
					for (int i = 0; i < World.globals.db.arrows.data.Length && j <= index; i++)
					{
						if (World.globals.db.arrows.data[i].CanBeFoundInSupplyDrops == true && World.globals.db.arrows.data[i].Locked == false)
						{
							content = World.globals.db.arrows.data[i];
							j++;
						}
					}
				}
				else//items
				{
					j = 0;
					// Rebase the index into the item table after the arrow slots.
					index -= arrow_count;
					for (int i = 0; i < World.globals.db.items.data.Length && j <= index; i++)
					{
						if (World.globals.db.items.data[i].CanBeFoundInSupplyDrops == true && World.globals.db.items.data[i].Locked == false)
						{
							content = World.globals.db.items.data[i];
							j++;
						}
					}
				}

				// When nothing is eligible, Random.Range(0, 0) returns 0 and the item walk finds
				// nothing, so the first arrow is used.
				if (content == null)
				{
					content = World.globals.db.arrows.data[0];//arrow fail safe
				}

				box.SetContent(content, 1);//one count

				currentItem.Count--;

				World.globals.hud.UpdateItemCount(currentItem);

			}

			Vector3 position = transform.position;
			if (facingLeft == true)
			{
				position.x -= BombDropOffset;
			}
			else
			{
				position.x += BombDropOffset;
			}
			bomb.transform.position = position;
		}

	}


	private void FireArrow()
	{
		
		if (currentArrow != null && currentArrow.Count > 0)
		{
			World.globals.ClearCameraFocus();
			float offset = 2;
			int arrows = 1;

			if (currentItem.Name == "Multi-Arrow" && currentItem.Count > 0)
			{
				currentItem.Count--;
				World.globals.hud.UpdateItemCount(currentItem);
				// The multi-arrow fires at most as many arrows as remain, so the count cannot go
				// negative inside the loop.
				if (currentArrow.Count < 3)
				{ 
					arrows = currentArrow.Count;
				}
				else
				{
					arrows = 3;
				}
			}

			// Spread between the outer arrows is 2 degrees per extra arrow, so three arrows span 4
			// degrees. Each arrow turns the aim itself, which is put back after the last one.
			float angleOffset = offset * (arrows - 1);
			Vector3 aim = AttackVector;

			for (int i = 0; i < arrows; i++)
			{

				NetworkAttackVector = Quaternion.Euler(0, 0, (i * offset - angleOffset / 2)) * aim;

				GameObject spawned_arrow = Instantiate(Resources.Load(currentArrow.Prefab)) as GameObject;

				RotateToVelocity rtv = spawned_arrow.GetComponent<RotateToVelocity>();
				if (rtv)
				{
					rtv.owner = this;
				}

				Collider2D col = spawned_arrow.GetComponent<Collider2D>();

				//ignore our heard and body collider
				Physics2D.IgnoreCollision(col, headCollider);
				Physics2D.IgnoreCollision(col, bodyCollider);

				col.enabled = true;

				//setup our arrow behavio
				Rigidbody2D rb = spawned_arrow.GetComponent<Rigidbody2D>();
				spawned_arrow.transform.position = ArrowStart.position;

				World.globals.AddCameraFocus(spawned_arrow.transform);

				//setup our arrow traveling

				float angleAgainst = Vector3.Angle(Vector3.left, AttackVector);

				//if the player is facing right instead of left, flip the angle we need to rotate the arrow (as our horiz fire vector is just reset 180 degrees from our left vector)
				if (transform.localScale.x < 0.01f)
				{
					angleAgainst = -angleAgainst;
				}

				spawned_arrow.transform.RotateAround(spawned_arrow.transform.position, new Vector3(0, 0, 1), (180 - angleAgainst));

				BallisticMotion motion = spawned_arrow.GetComponent<BallisticMotion>();

				// The arrow carries its own ballistic gravity at twice the 2D gravity magnitude,
				// which is why its rigidbody gravity is zeroed below.
				motion.Initialize(spawned_arrow.transform.position, -Physics2D.gravity.y * 2, this);

				//actually initiate the fire mechanism

				motion.AddImpulse(AttackVector);

				// Zero gravity scale stops Unity physics from pulling the arrow a second time on
				// top of BallisticMotion.
				rb.gravityScale = 0f;

				currentArrow.Count--;
			}
			NetworkAttackVector = aim;

			World.globals.hud.UpdateItemCount(currentArrow);
		}
	}

	void DoRiseFromGrave()
	{
		/*
         * this is the zombie ability that allows enemies to rise to continue battle
		 * when dying a player has the ability to switch to undead state,
		 * those ending up in the graveyard will raise from the ground as an zombie 
		 * version of themselves 
		 * after a respawn sequence is complete
		 */

		ApplyCharacterState(CharacterStates.Undead, 999);

		animator.SetBool("DieBack", false);
		rb.transform.rotation = Quaternion.identity;
		rb.constraints = RigidbodyConstraints2D.FreezeRotation;
		rb.velocity = new Vector2(0, 0);
		rb.isKinematic = false;
	}

	/// <summary>
	/// Removes the Burn/Charmed/Dizzy effects attached to a character this turn. Called in DoPlayerSpawn
	/// </summary>
	/// <param name="p">p</param>
	void RemoveEffects(Controller p)
	{
		foreach (GameObject go in p.StuckEffects)
		{
			Destroy(go);//remove the current state decal
		}

		p.StuckEffects.Clear();

		//also remove this currently
		p.curState = CharacterStates.Normal;
	}

	void DoPlayerSpawn(Vector3 pos, Controller p)
	{
		if (p == null)
		{
			return;
		}

		//in multiplayer all our clients need to know about the newly spawned player!
		if (World.globals.db.rules.data.playType != DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
		{
			p.OnMultiplayerCharacterSpawn();
		}
		p.transform.position = pos;

		World.globals.FocusCamera(p.transform);

		//Remove effects
		RemoveEffects(p);

		// Respawned health comes from this controller's maxHealth, not from p's.
		p.health = maxHealth;
		p.NetworkDead = false;

		p.animator.SetBool("DieBack", false);
		Rigidbody2D rb = p.gameObject.GetComponent<Rigidbody2D>();
		//Remove any rotation restrictions that were placed on us while the player flew around after their death
		rb.transform.rotation = Quaternion.identity;
		//Re-enable control over our character
		rb.constraints = RigidbodyConstraints2D.FreezeRotation;
		rb.velocity = new Vector2(0, 0);

		rb.isKinematic = false; 


		p.gameObject.SetActive(true);
		GameObject poof = Instantiate(World.globals.boxAppearEffect);
		poof.transform.position = p.transform.position;
		Destroy(poof, 3);
	}

	IEnumerator PlayerSpawnSequence()
	{
		for (int i = 0; i < World.globals.allPlayers.Length; i++)
		{
			spawnPos = World.globals.allPlayers[i].transform;
			if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
			{
				// Single player uses random spawn points; networked play spawns each player where
				// the lobby placed it.
				int v = UnityEngine.Random.Range(0, World.globals.level.SpawnPoints.Length);
				spawnPos = World.globals.level.SpawnPoints[v];
				World.globals.FocusCamera(spawnPos);
			}

			yield return new WaitForSeconds(1f);

			DoPlayerSpawn(spawnPos.position, World.globals.allPlayers[i]);

			World.globals.playerHealthCanvas[i].SetActive(true);

			yield return new WaitForSeconds(2);
		}

		StartNextPlayer();
	}

	public void StartPlayerSpawnSequece()
	{
		gameObject.SetActive(true);
		if ((World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER) || isServer == true)
		{
			StartCoroutine(PlayerSpawnSequence());
		}
	}

	void EndCurrentPlayer()
	{
		if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER || isServer == true)
		{
			World.globals.StopFollowingViewTarget();//stop focusing previous players
			if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
			{
				World.globals.currentPlayer.TurnEnd();
			}
			else
			{
				World.globals.currentPlayer.RpcPlayerEndTurn();
			}

		}//single player or hosting networked players
	}


	void StartNextPlayer()
	{

		if (World.globals.allPlayers.Length > 0)
		{
			bool foundPlayer = false;
			bool endLoop = false;

			// Advances to the next living or undead player; when nobody qualifies, the index wraps
			// back to its start.
			int startCurrent = World.globals.curPlayerIndex;
			while (foundPlayer == false && endLoop == false)
			{
				World.globals.curPlayerIndex++;

				if (World.globals.curPlayerIndex >= World.globals.allPlayers.Length)
				{
					World.globals.curPlayerIndex = 0;
				}

				// Undead players keep their turns even though they are marked dead.
				if (World.globals.allPlayers[World.globals.curPlayerIndex].Dead == false || World.globals.allPlayers[World.globals.curPlayerIndex].curState == CharacterStates.Undead)
				{
					foundPlayer = true;
				}

				if (World.globals.curPlayerIndex == startCurrent)
				{
					endLoop = true;
				}
			}

		}


		World.globals.hud.ShowUI();

		//show ui regardless, handle the player state changes on server
		if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER || isServer == true)
		{
			World.globals.currentPlayer = World.globals.allPlayers[World.globals.curPlayerIndex];
			if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
			{
				World.globals.hud.SetCurrentItem(World.globals.currentPlayer.GetCurrentItem());
				World.globals.hud.SetCurrentItem(World.globals.currentPlayer.GetCurrentArrow());
				World.globals.hud.SetCurrentPlayer(World.globals.currentPlayer);//show current player

				World.globals.hud.ShowPlayerReady(true);

				World.globals.StopFollowingViewTarget();

				World.globals.FocusCamera(World.globals.currentPlayer.transform);
			}
			else
			{
				World.globals.currentPlayer.RpcFocusCamera();//make everyone else focus on the player
				World.globals.currentPlayer.RpcPlayerStartTurn();
			}
		}

	}


	//Drop a random thing to the client
	void DoDrop(Vector3 pos)
	{
		if (World.globals.drops == null)
		{
			return;
		}

		DropBox chest = Instantiate(World.globals.supplyBox).GetComponent<DropBox>();
		chest.gameObject.SetActive(true);
		// Box count is 1 to 4, since the int Random.Range upper bound is excluded.
		chest.SetContent(World.globals.drops[UnityEngine.Random.Range(0, World.globals.drops.Length)], UnityEngine.Random.Range(1, 5));
		World.globals.activeDrops.Add(chest);
		GameObject poof = Instantiate(World.globals.boxAppearEffect);
		chest.transform.position = pos;
		poof.transform.position = pos;

		World.globals.FocusCamera(chest.transform);
		Destroy(poof, 3);
	}

	IEnumerator DropSequence()
	{
		Dropping = true;

		for (int i = 0; i < World.globals.allPlayers.Length; i++)
		{
			if (World.globals.allPlayers[i].Dead == true)
			{
                /*
                 * when a player dies, depending on map settings
                 * the player can be brought back to life
                 * after all player characters have respawned, the battle
                 * recommences
                 */
				if (World.globals.allPlayers[i].livesRemaining > 0) //player respawn
				{
					// Networked respawns happen where the dead player's body lies; single player
					// picks a random spawn point.
					spawnPos = World.globals.allPlayers[i].transform;
					if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
					{
						int v = UnityEngine.Random.Range(0, World.globals.level.SpawnPoints.Length);
						spawnPos = World.globals.level.SpawnPoints[v];
						World.globals.FocusCamera(spawnPos);
					}

					yield return new WaitForSeconds(1f);

					DoPlayerSpawn(spawnPos.position, World.globals.allPlayers[i]);

					World.globals.playerHealthCanvas[i].SetActive(true);

					// The life is spent after the respawn, so a player with 1 life can respawn
					// once.
					World.globals.allPlayers[i].livesRemaining--;

					World.globals.FocusCamera(World.globals.allPlayers[i].gameObject.transform);

					yield return new WaitForSeconds(2f);
				}

				else if (World.globals.allPlayers[i].curState == CharacterStates.Infected)//infected player rises from the grave
				{
					// Infected players with no lives left come back as Undead instead of
					// respawning normally.
					World.globals.allPlayers[i].ApplyCharacterState(CharacterStates.Undead, 999);

					World.globals.FocusCamera(World.globals.allPlayers[i].transform);

					yield return new WaitForSeconds(1f);
					World.globals.allPlayers[i].DoRiseFromGrave();

					yield return new WaitForSeconds(2f);

				}
			}
		}

		// supplyDropRate is the number of boxes dropped per round, each at a random spawn point.
		for (int i = 0; i < World.globals.db.rules.data.supplyDropRate; i++)
		{
			Transform dropPos = World.globals.level.SpawnPoints[UnityEngine.Random.Range(0, World.globals.level.SpawnPoints.Length)];
			World.globals.FocusCamera(dropPos);

			//spawn a chest
			yield return new WaitForSeconds(1f);

			DoDrop(dropPos.position);

			yield return new WaitForSeconds(2f);
		}

		// The whole sequence, respawns and supply drops, is guarded against a second start.
		Dropping = false;
		StartNextPlayer();
	}

	void StartDropSequece()
	{
		if (World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER || isServer == true)
		{
			World.globals.hud.HideUI();
			if (Dropping == false)
			{
				StartCoroutine(DropSequence());
			}
		}
	}

	public void TimeUp()
	{
		// No turn runs while the drop sequence does, so there is none to end.
		if ((World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER || isServer == true) && Dropping == false)
		{
			bool incrementRound = false;

			World.globals.hud.HideInventory();//don't allow picking up of new things as it breaks logic! (special item recalls when a player passed their next turn)

			//advance the current player to the next individual player
			if (World.globals.allPlayers.Length > 0)
			{
				bool foundPlayer = false;
				bool endLoop = false;

				int startCurrent = World.globals.curPlayerIndex;
				int nextCurrent = World.globals.curPlayerIndex;

				// The search uses a local index and only flags a new round when it wraps;
				// StartNextPlayer then advances the shared index itself.
				while (foundPlayer == false && endLoop == false)
				{
					nextCurrent++;

					//if we are at the max of saved player int, reset to zero, and present the next round in the dialog box
					if (nextCurrent >= World.globals.allPlayers.Length)
					{
						nextCurrent = 0;

						incrementRound = true;
					}

					//if the player at the saved player int is not dead, we can switch to it
					if (World.globals.allPlayers[nextCurrent].Dead == false || World.globals.allPlayers[nextCurrent].curState == CharacterStates.Undead)
					{
						foundPlayer = true;
					}

					//if we've cycled through and come back to this same player, then break the loop immediately.
					if (nextCurrent == startCurrent)
					{
						endLoop = true;
					}
				}

				// The current player's turn must end before the next one starts or the drop
				// sequence begins.
				EndCurrentPlayer();

				if (incrementRound == true)
				{
					// On wrap, respawns and supply drops run first, and DropSequence then calls
					// StartNextPlayer.
					StartDropSequece();
					World.globals.currentRound++;
				}
				else
				{
					StartNextPlayer();
				}
			}

		}
	}
}
