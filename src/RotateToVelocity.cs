/*
 * Drives one fired projectile through its life. Update counts down an optional delayed effect,
 * handles taps in flight and sends the camera back to the player if the projectile flies too far.
 * HandleArrowCollision either damages and sticks to a character or freezes onto the surface it
 * hit, then may spawn an impact effect. Both paths schedule the camera's return to the player,
 * which OnDestroy also does at once if this projectile is still a camera target.
 */
using UnityEngine;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;

public partial class RotateToVelocity : MonoBehaviour {
	private Rigidbody2D rb;
	private Collider2D c;
	public Controller owner;
	public bool RotateImpactEffect;
	public bool RotatePlayerTapEffect;
	public GameObject PlayerTapEffectLocation;
	public GameObject ImpactEffectLocation;
	public GameObject ImpactEffect;
	public GameObject PlayerImpactEffect;
	public GameObject PlayerTapEffect;
	public int PlayerTapEffectCount;
	/// <summary>
	/// How many tap effects have fired so far, capped by PlayerTapEffectCount.
	/// </summary>
	private int curTouchCount;
	public GameObject TimeDelayedEffect;
	public GameObject TimeDelayedFuseEffect;
	/// <summary>
	/// Counted down by Update; the delayed effect fires once it drops below zero.
	/// </summary>
	public float TimeDelayedDuration;
	public bool TimeDelayStartOnImpact;
	public bool DestroyOnTimeDelay;
	public bool DestroyOnImpact;
	public bool DestroyOnPlayerTap;
	public float Damage = 10;	
	public DamageSource damagetype = DamageSource.UNKNOWN;
	public CharacterStates appliedState;
	public GameObject payload;
	public AudioClip ImpactSound;
	public AudioClip ImpactPlayerSound;
	public AudioClip PlayerTapSound;
	public int appliedStateDuration;
	private AudioSource audioSource;
	/// <summary>
	/// Set on the first collision; when TimeDelayStartOnImpact is on, the countdown waits for it.
	/// </summary>
	private bool timerStarted;
	/// <summary>
	/// Stops the impact effect from spawning twice if the projectile collides again.
	/// </summary>
	private bool impactEffectUsed;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D>();
		c = GetComponent<BoxCollider2D>();
		audioSource = GetComponent<AudioSource>();
		Destroy(gameObject, 180.0f); //clean up after 3 minutes..
		lastpos = transform.position;

	}

	/// <summary>
	/// Checks whether the camera still follows this transform; if so, the camera switches back to
	/// the player now rather than after the usual delay.
	/// </summary>
	void OnDestroy()
	{
		bool isCurrentTarget = false;
		for (int i = 0; i < World.globals.proCam.CameraTargets.Count; i++)
		{			
			if (World.globals.proCam.CameraTargets[i].TargetTransform == transform)
				isCurrentTarget = true;
		}
		
		//flick back to player if we're the current camera focus
		if (isCurrentTarget)
			BackToPlayerNow();
	}
	
	// Update is called once per frame
	void Update () {
		bool isCurrentTarget = false;
		for (int i = 0; i < World.globals.proCam.CameraTargets.Count; i++)
		{			
			if (World.globals.proCam.CameraTargets[i].TargetTransform == transform)
				isCurrentTarget = true;
		}
		
		// While the camera follows this projectile and it is more than maxDistance from the
		// current player, the camera is sent back to the player after three seconds.
		if (isCurrentTarget && Vector3.Distance(transform.position, World.globals.currentPlayer.transform.position) > World.globals.maxDistance)
		{			
			StartCoroutine(BackToPlayer());
		}
		


		Vector3 moveDir = transform.position - lastpos;

		// Without TimeDelayStartOnImpact the countdown runs from spawn; with it, the countdown
		// only starts after an impact.
		if (timerStarted || !TimeDelayStartOnImpact)
		TimeDelayedDuration -= Time.deltaTime;

		// Clearing TimeDelayedEffect afterwards makes this fire once, even though the duration
		// keeps falling below zero.
		if (TimeDelayedEffect != null && TimeDelayedDuration < 0)
		{
			GameObject effect = Instantiate(TimeDelayedEffect, transform.position, Quaternion.identity);

			Destroy(effect, 10);
			TimeDelayedEffect = null;
			if (TimeDelayedFuseEffect != null)
			{
				TimeDelayedFuseEffect.SetActive(false);
			}

			if (DestroyOnTimeDelay)
			{
				Destroy(gameObject, .3f);
			}
		}

		// Each tap or touch while in flight can trigger the tap effect, up to PlayerTapEffectCount
		// times; a held touch counts once, when it begins.
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && owner.IsMyTurn))
		{
			if (curTouchCount < PlayerTapEffectCount)
			{
				if (PlayerTapEffect != null)
				{
					// The count only rises when a tap effect is set, so taps without one use up
					// nothing.
					curTouchCount ++;
					if (PlayerTapSound != null)
					{
						audioSource.PlayOneShot(PlayerTapSound);
					}

					Vector3 tapLocation = transform.position;
					if (PlayerTapEffectLocation != null)
					{
						tapLocation = PlayerTapEffectLocation.transform.position;
					}

					GameObject effect = Instantiate(PlayerTapEffect, tapLocation, Quaternion.identity);


					// The effect briefly becomes a child of PlayerImpactEffect to take a rotation
					// relative to it, then moves under the level. Reparenting keeps that world
					// rotation.
					if (RotatePlayerTapEffect)
					{
						effect.transform.parent = PlayerImpactEffect.transform;
						effect.transform.localRotation = Quaternion.Euler(90, (180), 0);
						effect.transform.parent = World.globals.level.transform;
					}

					Destroy(effect, 10);


					if (DestroyOnPlayerTap)
					{
						// Moved to the Frozen layer before the 0.3 s destroy delay ends.
						c.gameObject.layer = LayerMask.NameToLayer("Frozen");
						Destroy(gameObject, .3f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a hit on a collider at a world position. A hit on a character makes the projectile
	/// kinematic, stops its BallisticMotion, turns off its own collider and parents it to the head
	/// or body. A hit on anything else freezes it in place on that collider.
	/// </summary>
	public void HandleArrowCollision(Collider2D col, Vector3 pos)
	{
		if (payload)
			payload.SetActive(false);

		Controller control = col.gameObject.GetComponentInParent<Controller>();
		// Starts the delayed-effect countdown for projectiles that wait for impact.
		timerStarted = true;


		if (control != null)
		{
			rb.isKinematic = true;
			GetComponent<BallisticMotion>().enabled = false;
			c.enabled = false;
			
			// A circle collider counts as the head: it takes 1.5 times the damage (Damage 10
			// becomes 15), and the projectile attaches to the Head transform.
			if (col as CircleCollider2D)
			{
				transform.parent = control.Head;
				control.Damage(Damage * 1.5f, damagetype);
			}
			else
			{
				transform.parent = control.Body;
				control.Damage(Damage, damagetype);
			}

			if (PlayerImpactEffect != null)
			{
				PlayerImpactEffect.SetActive(true);
			}

			// A status is applied only while the target has no shield left. A Controlled state
			// also hands control of the hit character to the current player.
			if (appliedState != CharacterStates.Normal && control.shield <= 0)
			{
				control.curState = appliedState;
				control.stateDuration = appliedStateDuration;
				if (appliedState == CharacterStates.Controlled)
				{
					control.StartControlled();
					World.globals.currentPlayer.StartControlling(control);
				}
			}

			if (ImpactPlayerSound != null)
			{
				audioSource.PlayOneShot(ImpactPlayerSound);
			}
		}
		else
		{
			//freeze and destroy..
			if (DestroyOnImpact || DestroyOnTimeDelay)
			{
				c.gameObject.layer = LayerMask.NameToLayer("Frozen");
			}
			else
			{
				c.gameObject.layer = LayerMask.NameToLayer("FrozenCleanup");
			}
			// Surface hits use Frozen when the projectile will be destroyed and FrozenCleanup
			// otherwise, then lock all Rigidbody2D motion.
			rb.constraints = RigidbodyConstraints2D.FreezeAll;
			GetComponent<BallisticMotion>().enabled = false;
			transform.parent = col.transform; //so it moves with platforms
			if (ImpactSound != null)
			{
				audioSource.PlayOneShot(ImpactSound);
			}
		}

		// Spawns at most once per projectile. ImpactEffectLocation, if set, overrides the contact
		// point.
		if (ImpactEffect != null && !impactEffectUsed)
		{
			if (ImpactEffectLocation != null)
			{
				pos = ImpactEffectLocation.transform.position;
			}
			impactEffectUsed = true;
			GameObject effect = Instantiate(ImpactEffect, pos, Quaternion.identity);
			// A teleport effect is told who fired the shot.
			TeleportCurrentPlayer tel = effect.GetComponent<TeleportCurrentPlayer>();
			if (tel)
			{
				tel.shotOwner = owner;
			}

			if (RotateImpactEffect)
			{
				effect.transform.parent = PlayerImpactEffect.transform;
				effect.transform.localRotation = Quaternion.Euler(90, (180), 0);
				effect.transform.parent = World.globals.level.transform;
			}
			
			Destroy(effect, 10);


			if (DestroyOnImpact)
			{
				Destroy(gameObject, .3f);
			}
		}

		// Every hit, on a character or a surface, sends the camera back to the player after three
		// seconds.
		StartCoroutine(BackToPlayer());
	}

	void OnCollisionEnter2D(Collision2D col)
	{

		Controller control = col.gameObject.GetComponent<Controller>();
		
		// The buffer holds up to ten contact points. The first is taken as the impact position and
		// the collider hit is passed on.
		ContactPoint2D[] contacts = new ContactPoint2D[10];
		col.GetContacts(contacts);

		if (contacts.Length > 0)
		{
			Vector3 pos = contacts[0].point;
			HandleArrowCollision(col.collider, pos);
		}



	}

	/// <summary>
	/// Waits three seconds, then refocuses the camera the same way as BackToPlayerNow.
	/// </summary>
	public IEnumerator BackToPlayer()
	{
		yield return new WaitForSeconds(3);
		BackToPlayerNow();
	}

	/// <summary>
	/// Focuses the camera on the current player, or on the character that player is controlling, if
	/// there is one.
	/// </summary>
	public void BackToPlayerNow() {
		Transform followTarg = World.globals.currentPlayer.transform;
		if (World.globals.currentPlayer.controlling)
			followTarg = World.globals.currentPlayer.controlling.transform;

		World.globals.FocusCamera(followTarg);
	}

}
