using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public partial class HUDController : MonoBehaviour
{

    public float ScrollSpeed = 1.0f;
    public GameObject Inventory;
    public GameObject InGameMenu;
    public GameObject InGameSettings;
    public PlayerReadyWindowManager PlayerReady;
    public GameOverWindow gameOverWindow;	//the game over window UI element
    public bool GameStarted;
    public DeathInfo deathInfoPrefab; //the template cloned to display who died and how they died
    public InventoryManager inventoryManager; //the components used to keep track of what items are displayed in the inventory UI element, and what items are selected from it.

	//the icons and text used in the Items section of the HUD, in the bottom-left hand corner, used to display the items
    public GameObject ItemButton; //the button the player presses to use their item
    public Image ItemButtonIcon; //the icon on the button the player presses to use their item
	public Image itemImage; //the main icon used to display your item
    public Text itemCount; //the amount of this item
	
	//the UI elements displayed in the bottom-right corner of the HUD, used to display the arrow count
	public Image arrowImage; //the icon used to display your arrow
	public Text arrowCount; //the amount of this arrow
	
    public UITab UiItemsTab;  //the UI components used to display the inventory
    public UITab UiArrowsTab; //the UI components used to display the inventory

    public Text jemCount; //the UI element used to display the Jem count of the current player

    private Animator[] childAnimators; //the animator on all the UI elements in the HUD

    private bool singleTouchInProgress = false; //a boolean, true if we're in the process of firing an arrow
    private Vector2 touchStart = Vector2.zero; //the touch position where the player pressed the mouse/finger down, used to figure out where you're aiming an arrow
    private Vector2 touchEnd = Vector2.zero; //the touch position where the player is currently, used to figure out where you're aiming an arrow
    private float minTouchPullDistance = 10.0f; //the minimum distance a player must pull back his finger for him to fire an arrow
    private float maxTouchPullDistance = 200.0f; //the maximum distance a player be charging an arrow, after which the power of his attack is no longer increased
    public float touchRadius = 200; //the maximum distance from our character when a player can charge an arrow
    private Camera cam;  //the main camera

    public TimerManager gameTimer;
    public UpdateHealth mainHealthBar;
    public UpdateShield mainShieldBar;

    private float touchCountdown = -1; //the time left before the game re-focuses the camera on the local player again after they stopped toucing the screen

    private float startTime;
    private bool weTriggeredJump = false; //when the player presses space to jump we need to know when to Up that button.

	//the angle and power we're charging our sword attack
    private float AttackAngle = 0;
    private float AttackPower = 0;
    private Vector2 lastMousePos;

    public bool validTouch = false; //we this as false when our finger goes down on a spot that isn't near our character to prevent firing arrows when you're touching somewhere else on the screen





    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        startTime = Time.time; //the time the level started

        Inventory.SetActive(false); //hide the inventory by default, until the player opens it
        InGameMenu.SetActive(false); //hide the ingame menu by default until the player opens it
        InGameSettings.SetActive(false); //hide the ingame settings by default until the player opens them
        PlayerReady.gameObject.SetActive(false);  //hide the player ready screen when we first star the game
        gameTimer = this.GetComponentInChildren<TimerManager>(); //the timer game object, where we display how much time is left

        //Get the main camera
        cam = Camera.main;

		itemCount.text = "0";//display no item quantity by default
        itemImage.sprite = Resources.Load<Sprite>("Icons/Items/NoItem"); //display no item by default
        ItemButton.SetActive(false); //hide the item button by default. 

        // Find all child objects with an animator component, so we can hide them all easily when we need to.
        childAnimators = this.GetComponentsInChildren<Animator>();

    }

    //Call this to display who died and in what way at the end of each round
    public void ShowDeathInfo(string playerName, string deathDescription)
    {
        DeathInfo newDeathInfo = Instantiate(deathInfoPrefab);
        newDeathInfo.transform.SetParent(deathInfoPrefab.transform.parent, true);
        // Clones into the prefab's own parent. The prefab is activated on the clone, so it can
        // stay inactive as a template.
        newDeathInfo.transform.parent = deathInfoPrefab.transform.parent;
        newDeathInfo.gameObject.SetActive(true);
        newDeathInfo.playerName.text = playerName;
        newDeathInfo.playerDeath.text = deathDescription;
    }

    public void RestartGame()
    {
        // Depends on the scene order in the build settings, where index 1 is the game and index 0
        // is what ExitGame loads.
        SceneManager.LoadScene(1);
    }

    public void ExitGame()
    {
		SceneManager.LoadScene(0);
    }

    public void ShowInGameMenu()
    {
        InGameMenu.SetActive(true);
    }

    public void HideInGameMenu()
    {
        InGameMenu.SetActive(false);
    }

    public void ShowInGameSettings()
    {
        InGameSettings.SetActive(true);
    }

    public void HideInGameSettings()
    {
        InGameSettings.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down every frame. A value of 3 set by panning gives three seconds after the last
        // pan touch before the camera returns. Below zero, it keeps refocusing every frame.
        touchCountdown -= Time.deltaTime; //decrease the time before we refocus the camera

        if (touchCountdown < 0)
        {
            World.globals.StopFollowingViewTarget(); //refocus on our character
        }

        // The countdown above runs before this null check, so the camera can still refocus while
        // no player is current.
        Controller player = World.globals.currentPlayer;

        if (player == null)
        {
            return;
        }

        if (!player.isBot) //if this control belongs to a human
        {
			// Input goes to whatever the player is controlling, such as a turret, not to the
			// character itself.
			if (player.controlling) //the current player object might be another object which this player is controlling, such as a turret
			{
				player = player.controlling;
			}
		
            //Players can move with the arrow keys or WSAD, these two lines check the direction they're moving and setting the 
            //player's desired move direction.
            if (Input.GetKey("d"))
            {
                // D wins when both keys are held. Releasing one key while the other is still held
                // does not zero the axis.
                player.horizAxis = 1.0f;

            }
            else if (Input.GetKey("a"))
            {
                player.horizAxis = -1.0f;
            }
            if ((Input.GetKeyUp("d") && !Input.GetKey("a")) || (Input.GetKeyUp("a") && !Input.GetKey("d")))
            {
                player.horizAxis = 0; //stop moving if the player lets go of the key
            }

            //Players may jump with the spacebar
            if (Input.GetKeyDown("space"))
            {
                // Remembers that the keyboard started this jump, so JumpUp is sent once on
                // release, not on every frame space is up.
                weTriggeredJump = true;
                player.JumpDown();

            }

            if ((!Input.GetKey("space")) && weTriggeredJump) //if they're no longer pressing the key, release the jump
            {
                weTriggeredJump = false;
                player.JumpUp();
            }


            if (Input.GetKey("space")) //have the jetpack jump
            {
                // Called every frame while space is held, scaled by frame time.
                player.JetpackBoost(Time.deltaTime);
            }
            if (Input.GetKeyUp("space"))
            {
                player.JetpackBoostOff();
            }
            if (Input.GetKeyUp("f")) //have the player attack
            {
                var directionMultiplyer = player.facingLeft ? 1 : -1;
                // The multiplier is 1 facing left and -1 facing right, so a positive angle aims
                // upward either way. For example, angle 90 gives an up vector, and angle 0 at
                // power 50 gives (-50,0,0) when facing left. AttackPower is only set by touch or
                // mouse dragging, so a keyboard shot reuses the last dragged power.
                player.NetworkAttackVector = Quaternion.Euler(0, 0, -directionMultiplyer * AttackAngle) * Vector3.left * AttackPower * directionMultiplyer;

                player.NetworkFireBow = true;
            }
            if (Input.GetKeyDown("f")) // Have the player pull back his bow
            {
                player.NetworkAimBow = true;
            }

		if(player.AimBow)
			{
			// One degree per frame while the key is held. There is no clamp on the angle here.
			if(Input.GetKey(KeyCode.UpArrow))
			{
				AttackAngle+=1;
			}
			if(Input.GetKey(KeyCode.DownArrow))
			{
				AttackAngle-=1;
			}
			}
        }
        // A new drag can only begin when no drag is active. Otherwise touchStart would move under
        // the finger mid-aim.
        if (!singleTouchInProgress)
        {
            // Distance in screen pixels between the press point and the character's screen
            // position.
            float minDist = touchRadius; //the min distance in pixels from our character we can ahve when our finger goes down, so that our we don't fire when we're touching other controls
            Vector3 playerScreenPosition = cam.WorldToScreenPoint(player.transform.position);

            if (Input.touchCount > 0)
            {
                int touch = 0; //Just worry about the first touch
                if (Input.GetTouch(touch).phase == TouchPhase.Began) //when your finger first goes down on the screen
                {
                    touchStart = Input.GetTouch(touch).position; //set the touch start position

                    // The Vector3 screen position is reduced to x and y, so depth is ignored.
                    if (Vector2.Distance(touchStart, playerScreenPosition) < minDist) //if your finger went down close to our character
                    {
                        // Passing fingerId is what lets this UI check apply to a touch rather than
                        // to the mouse.
                        if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(touch).fingerId)) //are we touching part of the UI right now? We dont' want to initiate an arrow fire if we are.
                        {
                            singleTouchInProgress = true; //we started touching within range of our turret, so we're allowed to pull down on it to aim and fire our arrow
                        }
                    }
                }



            }
            else if (Input.GetMouseButtonDown(0)) //have a mouse emulate a touch
            {
                // The mouse is only considered when there are no touches, so touch input takes
                // priority.
                if (!EventSystem.current.IsPointerOverGameObject()) //are we touching part of the UI right now? We dont' want to initiate an arrow fire if we are.
                {
                    touchStart = Input.mousePosition; //set the touch start position

                    if (Vector2.Distance(touchStart, playerScreenPosition) < minDist) //if your finger went down close to our character
                    {
                        singleTouchInProgress = true; //we started touching within range of our turret, so we're allowed to pull down on it to aim and fire our arrow
                    }
                }
            }
        }

        // Exactly one touch counts. A second finger stops aiming updates, and the release check
        // below waits until every finger is up.
        if (Input.touchCount == 1 || Input.GetMouseButton(0)) //if our finger is pressed down
        {
            // The bot check sits here because drag start above does not look at isBot. Bots drop
            // into the panning branch instead.
            if (singleTouchInProgress && !player.isBot) //and we have something we can attack with, update the direction and power we're attacking with
            {
                {
                    if (Input.touchCount == 1)
                    {
                        touchEnd = Input.GetTouch(0).position;
                    }
                    else
                    {
                        touchEnd = Input.mousePosition;
                    }
                    // Pull length in pixels. The first 10 are a dead zone and the remainder is
                    // capped at 200. For example, a 110 px pull gives 100, which is power 25, and
                    // any pull of 210 px or more gives the full 50.
                    float pullDistance = Vector2.Distance(touchStart, touchEnd); //the number of pixels our finger has moved from where it went down

                    if (pullDistance > minTouchPullDistance) //if we've moved our finger far enough to start charging an attack
                    {
                        pullDistance -= minTouchPullDistance;
                        if (pullDistance > maxTouchPullDistance)
                        {
                            pullDistance = maxTouchPullDistance;
                        }

                        var trajectory = touchEnd - touchStart; //the direction vector of moving our finger
                        // Vector2.Angle is unsigned (0 to 180), so the result runs from -90 to 90.
                        // Dragging straight down gives 90 (aim up), sideways gives 0, and up gives
                        // -90.
                        AttackAngle = Vector2.Angle(Vector2.up, trajectory) - 90;

                        AttackPower = pullDistance / maxTouchPullDistance;
                        AttackPower = AttackPower * 50;
                        var directionMultiplyer = player.facingLeft ? 1 : -1;
                        player.NetworkAttackVector = Quaternion.Euler(0, 0, -directionMultiplyer * AttackAngle) * Vector3.left * AttackPower * directionMultiplyer;

                        player.NetworkAimBow = true;

                        // The character faces away from the drag direction, so pulling to the left
                        // aims to the right.
                        if (touchStart.x > touchEnd.x)
                            player.NetworkfacingLeft = false;
                        else
                            player.NetworkfacingLeft = true;
                    }
                }
            }
            else // Otherwise, pan the camera so we can look around the map
            {
                //We don't want to move the camera if were touching the HUD
                if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // The z set from the camera is not used by the UI raycast below, which takes
                    // only x and y.
                    mousePos = Input.GetTouch(0).position;
                    mousePos.z = cam.transform.position.z;

                    //Create a list of raycast hits we can check when the user touches the screen and there's a UI element underneath
                    List<RaycastResult> hits = new List<RaycastResult>();
                    PointerEventData ped = new PointerEventData(EventSystem.current) { position = new Vector2(mousePos.x, mousePos.y) };
                    hits.Clear();
                    EventSystem.current.RaycastAll(ped, hits);
                    var hitCount = hits.Count;
                    // Any UI element under the first touch blocks panning.
                    if (hitCount <= 0) // If they didn't press the screen on a UI element, allow them to move the camera
                    {
                        World.globals.StartFollowingViewTarget(); //lets the user pan the camera
                        touchCountdown = 3.0f;
                    }
                }
                else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) //if the player is already panning the camera
                {
                    // Keeps the camera in pan mode while the finger keeps moving.
                    touchCountdown = 3.0f;
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    if (!EventSystem.current.IsPointerOverGameObject())
                    {

                        World.globals.StartFollowingViewTarget();
                        touchCountdown = 3.0f;

                    }
                }
                else if (Input.GetMouseButton(0))
                {
                    // Holding the mouse button down keeps the camera panning in the same way.
                    touchCountdown = 3.0f;

                }
            }
        }
        if (Input.touchCount == 0 && !Input.GetMouseButton(0))
        {

            // Fires on full release only if the last recorded drag got past the dead zone. A short
            // tap cancels the shot without firing, and a bot's turn never fires from a drag.
            if (singleTouchInProgress && !player.isBot && Vector2.Distance(touchStart, touchEnd) > minTouchPullDistance)
            {
                var directionMultiplyer = player.facingLeft ? 1 : -1;
                player.NetworkAttackVector = Quaternion.Euler(0, 0, -directionMultiplyer * AttackAngle) * Vector3.left * AttackPower * directionMultiplyer;

                player.NetworkFireBow = true;
            }
            // The drag is always cleared on release, whether or not anything fired.
            singleTouchInProgress = false;

            validTouch = false;
        }
    }

    //Hide all buttons and other UI elements from being displayed
    public void HideUI()
    {
        for (int i = 0; i < childAnimators.Length; i++)
        {
            // Only animators that existed when Start ran are affected. UI added later is not
            // hidden.
            childAnimators[i].SetBool("UI_Shown", false); //update the animator
        }
    }

    //Show all buttons and other UI elements
    public void ShowUI()
    {
        for (int i = 0; i < childAnimators.Length; i++)
        {
            childAnimators[i].SetBool("UI_Shown", true);  //update the animator
        }
    }

    public void UpdateItemCount(DranoDex.ArrowInfo item)
    {
        if (item != null)
        {
            // A null item leaves the previous count on screen.
            arrowCount.text = item.Count.ToString();
        }
    }

    public void UpdateItemCount(DranoDex.ItemInfo item)
    {
        if (item != null)
        {
            itemCount.text = item.Count.ToString();
        }
    }

    //Show the player which item they have selected, when they tap the item on the HUD.
    public void SetCurrentItem(DranoDex.ArrowInfo item)
    {
        if (item != null)//if we're passed an arrow
        {
            Controller player = World.globals.currentPlayer;
            // Account for when player is being controlled by an NPC:
            if (player.controlling) //the current player object might be another object which this player is controlling, such as a turret
            {
				// The arrow is set on the controlled object, such as a turret, when there is one.
				player = player.controlling;
			}
            player.SetCurrentItemByID(item.ID);
            arrowImage.sprite = Resources.Load<Sprite>(item.Icon);
            arrowCount.text = item.Count.ToString();
        }
    }
	
	//returns true if the passed item is the current selected item (i.e. don't allow yourself to select the item a second time)
	public bool IsCurrentItem(DranoDex.ItemInfo item)
	{
        if (World.globals.currentPlayer) // The player's character's won't exist after they die at the end of the round.
        {
            // Reference comparison, so an equal copy of the item does not count as current.
            return World.globals.currentPlayer.currentItem == item;
		}
		else
		{
			return false;
		}
	}

	//if we've selected an item, return to the default pan/zoom mode
    public void ResetToCharacterView()
    {
        World.globals.StopFollowingViewTarget();
        if (World.globals.currentPlayer) // The player's character's won't exist after they die at the end of the round.
        {
            World.globals.FocusCamera(World.globals.currentPlayer.transform);
        }
    }

	//the button which the player presses if they don't want to use their remaining moves
    public void ForfeitRemainingTurn()
    {
        if (!World.globals.currentPlayer.isBot)
        {
            World.globals.currentPlayer.TimeUp(); //force them to end their turn
        }
    }

	//Show the player which item they have selected, when they tap the item on the HUD.
	public void SetCurrentItem(DranoDex.ItemInfo item)
	{
        if (!World.globals.currentPlayer)
        {
            return;
        }
        if (item != null) //if we're passed an item
        {
            Controller player = World.globals.currentPlayer;
            // Account for when player is being controlled by an NPC:
            if (player.controlling) //the current player object might be another object which this player is controlling, such as a turret
            {
                player = player.controlling;
            }
            player.SetCurrentItemByID(item.ID);
			// An empty icon path falls back to the no-item placeholder.
			if(item.Icon.Length < 1)
			{
				itemImage.sprite = Resources.Load<Sprite>("Icons/Items/NoItem");
			}
			else
			{
				itemImage.sprite = Resources.Load<Sprite>(item.Icon);
			}
			itemCount.text = item.Count.ToString();
			// The use button is only shown for non-consumable items that have a button icon. An
			// empty icon path still shows the button, with the placeholder.
			if((!item.Consumable) && (item.ButtonIcon != null)) //if the item has a button icon, assume it's a one-turn item, like an Airstrik missile or a Deathblow weapon
			{
				if(item.ButtonIcon.Length < 1)
				{
					ItemButtonIcon.sprite = Resources.Load<Sprite>("Icons/Items/NoItem");
				}
				else
				{
                    ItemButtonIcon.sprite = Resources.Load<Sprite>(item.ButtonIcon);
                }
				ItemButton.SetActive(true);
			}
			else //otherwise hide the item button, as it only applies to one-turn items or, potentially item to fire that you needs multiple turns to use 
			{
				ItemButtonIcon.sprite = Resources.Load<Sprite>("Icons/Items/NoItem");
				ItemButton.SetActive(false);
			}
		}
		else
		{
			// A null item resets the HUD to show no item.
			itemCount.text = "0";
			itemImage.sprite = Resources.Load<Sprite>("Icons/Items/NoItem");
			ItemButton.SetActive(false);
		}
	}

    //refresh all inventory items to make sure we're displaying how many of each item the player has
    public void UpdateInventory()
    {
        inventoryManager.UpdateInventory();
    }

    //While multiple instances of the same component satisfy Unity's inspector,
    //only the first instance (or any statically assigned instance for that matter) is found upon run-time
    //Even instances generated after your script will be non-null in Awake/Start.

    //Solution: Call this during Awake or Start to register all items slots with manager
    //Dynamically assigning instances of the same component will always conflict the manager and prevent other instances from functioning properly.
    public void RegisterSlot(Test_UIItemSlot_Assign s)
    {
        // Duplicates are not filtered, so a slot registered twice is refreshed twice.
        inventoryManager.allSlots.Add(s);
    }

    //Show the inventory
    public void ShowInventory(bool isItemsButton)
    {
        if (World.globals.currentPlayer.isBot)
        {
            return; //a player has to be able to use their inventory
        }
        Inventory.SetActive(true);
        if (isItemsButton)
        {
            // The flag picks which tab opens. A false value opens the arrows tab.
            UiItemsTab.isOn = true;
        }
        else
        {
            UiArrowsTab.isOn = true;
        }
    }
	
	//Hide the inventory
    public void HideInventory()
    {
        Inventory.SetActive(false);
    }


    public void ShowPlayerReady(bool isLocal = true)
    {
        // For a bot, the window is never local and closes itself after two seconds, whatever
        // isLocal says.
        if (World.globals.currentPlayer.isBot)
        {
            PlayerReady.IsLocal = false;
            StartCoroutine(HidePlayerReadyForBot());
        }
        else
        {
            PlayerReady.IsLocal = isLocal;
        }


        PlayerReady.GemCount.text = World.globals.level.GemsRemaining.ToString();
        PlayerReady.PlayerCount.text = World.globals.playersRemaining.ToString();
        PlayerReady.gameObject.SetActive(true);
    }

    public IEnumerator HidePlayerReadyForBot()
    {
        // WaitForSeconds uses scaled time, so a time scale of zero holds the window open.
        yield return new WaitForSeconds(2);
        PlayerReadyDone();
    }

    public void SetCurrentPlayer(Controller c)
    {
        mainHealthBar.character = c;
        mainShieldBar.character = c;
        PlayerReady.playerName.text = c.gameObject.GetComponent<CharacterOutfitManager>().name;
        UpdateInventory();
        // Both SetCurrentItem overloads read World.globals.currentPlayer, not c, so c should
        // already be the current player.
        SetCurrentItem(c.currentArrow);
        SetCurrentItem(c.currentItem);
    }

    public void PlayerReadyDone()
    {
        //We don't need any more local players if this is a single player game
        if(World.globals.db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
        {
            // Single player starts the turn locally with no network call.
            GameStarted = true;
            PlayerReady.gameObject.SetActive(false);
            World.globals.currentPlayer.TurnStart();
            gameTimer.ResetTimer();
        }
        else if (World.globals.currentPlayer.isServer)
        {
            GameStarted = true;
            PlayerReady.gameObject.SetActive(false);
            World.globals.currentPlayer.TurnStart();
            gameTimer.ResetTimer();

            // The server starts its own turn first, then tells the clients.
            World.globals.currentPlayer.CallRpcPlayerTurnStarted();
        }
        else
        {
            // A client only sends the command. The window and timer are left as they are here.
            World.globals.currentPlayer.CallCmdPlayerTurnStarted();
        }

    }

}
