using UnityEngine;

public class GroundDetection : MonoBehaviour {
	public bool grounded = false;
	private AudioSource audioSource;
	public AudioClip landSfx;
	private Controller controller;
	private Rigidbody2D rb;

	public GameObject groundSensors;
	public GameObject[] hillAssistSensors;
	private Vector2 hillAssistForward;
	public bool RaycastHillAssist = false;
	// this value should be the distance from the center of your character to the ground, giving a little buffer
	private float maxDist = .42f;
	private BoxCollider2D tc;

	// all colliders belonging to our player
	private Collider2D[] myColliders;

	void Start () {
		audioSource = groundSensors.GetComponent<AudioSource>();
		controller = GetComponent<Controller>();
		rb = controller.GetComponent<Rigidbody2D>();
		tc = groundSensors.GetComponent<BoxCollider2D>();
		myColliders = GetComponentsInChildren<Collider2D>();
	}

	/// <summary>
	/// Returns a unit direction halfway between plain facing and the slope under the two sensors,
	/// for moving along hills.
	/// </summary>
	public Vector2 GetHillAssist() {
		// default facing
		Vector2 def = new Vector2(controller.facingLeft ? -1 : 1, 0);

		// if we are grounded, use our rays to check our forward
		if(grounded && hillAssistSensors.Length == 2) {
			// I only want to raycast against 'normal' ground so strafing while rolling stairs
			// players don't cause false positives. Sure you should check your layers instead
			// of doing this, I know. Simple solution for now at least
			int layerMask = ~(1 << LayerMask.NameToLayer("Player"));
			Vector3 A, B;
			A = hillAssistSensors[0].transform.position;
			B = hillAssistSensors[1].transform.position;
			RaycastHit2D hitA = Physics2D.Raycast(A, new Vector2(0, -1), maxDist, layerMask);
			RaycastHit2D hitB = Physics2D.Raycast(B, new Vector2(0, -1), maxDist, layerMask);
			if(hitA && hitB) {
				Debug.DrawLine(hitA.point, hitB.point, Color.red);
				// With both rays hitting, the line from A to B follows the slope's surface.
				hillAssistForward.x = (hitB.point - hitA.point).x;
				hillAssistForward.y = (hitB.point - hitA.point).y;
			} else if(hitA) {
				// Turning the normal by 90 degrees gives the surface tangent; it is flipped when
				// facing right so it points the way the character faces.
				hillAssistForward.x = -hitA.normal.y;
				hillAssistForward.y = hitA.normal.x;
				if (!controller.facingLeft) {
					hillAssistForward = hillAssistForward * -1;
				}
			} else if(hitB) {
				hillAssistForward.x = -hitB.normal.y;
				hillAssistForward.y = hitB.normal.x;
				if (!controller.facingLeft) {
					hillAssistForward = hillAssistForward * -1;
				}
			} else {
				hillAssistForward = def;
			}
		} else {
			hillAssistForward = def;
		}

		hillAssistForward.Normalize();
		// Adding the facing vector leans the result forward. On flat ground both are the same
		// direction, so the result is plain facing.
		Vector2 force = hillAssistForward + def;
		force.Normalize();
		return force;
	}

	void Update () {
		Debug.DrawRay(transform.position, hillAssistForward);
		grounded = false;

		// sometimes our rigidbody collider physically extends into the ground, which causes us to think we not are grounded.
		// we can detect this by seeing if our own colliders are hitting the ground. If we are, we always are grounded
		bool selfColliding = false;
		// GetContacts fills at most this many slots; any extra contacts are ignored.
		int count = 10;
		Collider2D[] results = new Collider2D[count];
		int x = tc.GetContacts(results);
		if(x > 0) {
			for(int i = 0; i < x && i < count; i++) {
				// A contact with one of this character's own colliders cancels the match, so only
				// level or another character touching the sensor sets grounded.
				if(results[i].gameObject.CompareTag("Level") || results[i].gameObject.CompareTag("Player")) {
					selfColliding = true;
					foreach(Collider2D col in myColliders) {
						if(results[i] == col) {
							// definitely do not count as a collision .. :)
							selfColliding = false;
						}
					}
					if(selfColliding) {
						// only count self coliding if one of my own colliders hits, not if a different character hit me
						grounded = true;
					}
				}
			}
		}

		// only wnable to cast if we are not already grounded
		if(!grounded) {
			// I only want to raycast against 'normal' ground so strafing while rolling stairs
			// players don't cause false positives. Sure you should check your layers instead
			// of doing this, I know. Simple solution for now at least
			int layerMask = ~(1 << LayerMask.NameToLayer("Player"));
			RaycastHit2D groundHit = Physics2D.Raycast(groundSensors.transform.position, new Vector2(0, -1), maxDist, layerMask);
		    if (groundHit)
		    {
		    	if(!grounded) {
		    		// Falling speed is scaled so 20 units per second gives full volume; the result
		    		// is never applied.
		    		float volume = (-rb.velocity.y / 20);
		    		if(volume > 1) { volume = 1; }
		    	}
		    	grounded = true;
		    } else {
		    	grounded = false;
		    }
		}
	}
}
