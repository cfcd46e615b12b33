/*
 * Moves a projectile each physics step by Verlet integration under a set downward gravity, then
 * sweeps a line from two steps back to the predicted position to find hits. Initialize seeds the
 * position history and must run before the first FixedUpdate. AddImpulse adds a push that lasts
 * one step. A qualifying hit snaps the projectile to the contact point and hands it to
 * RotateToVelocity. Falling below the level's death line destroys it.
 */
using UnityEngine;

public partial class BallisticMotion : MonoBehaviour
{
    float gravity;
    public Controller shotOwner;
    private bool UsePhysicsImpulse = false;

    private Rigidbody2D body;
    private RotateToVelocity rtv;
    BoxCollider2D boxCollider;

    void Awake()
    {
        transform.parent = GameObject.FindGameObjectWithTag("Projectiles").transform;

        body = GetComponent<Rigidbody2D>();
        rtv = GetComponent<RotateToVelocity>();
        boxCollider = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Setting both history positions to pos gives zero starting velocity, so the projectile moves
    /// only through gravity or added impulse.
    /// </summary>
    public void Initialize(Vector3 pos, float gravity, Controller shooter = null)
    {
        transform.position = pos; // initial position
        lastLastPos = pos;
        lastPos = transform.position;
        this.gravity = gravity;
        shotOwner = shooter;
    }

    void FixedUpdate()
    {
        if (UsePhysicsImpulse)
        {
            body.AddForce(impulse, ForceMode2D.Impulse);
            body.gravityScale = 1;
            body.isKinematic = false;
            impulse = Vector3.zero;
            return;
        }

        float deltaTime = Time.fixedDeltaTime;

        Vector3 gravityForce = -gravity * Vector3.up; // makes the arrow fall down to the ground
        Vector3 p = transform.position;
        // The previous displacement carries the velocity, impulse adds impulse times deltaTime,
        // and gravity adds gravity times deltaTime squared. With gravity 10 and deltaTime 0.02,
        // starting at rest, the first step moves 0.004 down and the second 0.008. An AddImpulse of
        // (10,0,0) adds 0.2 to the right on every later step.
        Vector3 nextPos = p + (p - lastPos) + impulse * deltaTime + gravityForce * deltaTime * deltaTime;

        bool isTip = false;
		bool bHit = false;
        if (boxCollider.isTrigger == false)
		{
			// check collisions between [lastLastPos, nextPos]
			RaycastHit2D[] hits = Physics2D.LinecastAll(lastLastPos, nextPos);
			// The sweep starts at lastLastPos, so it covers two steps of travel. The loop stops at
			// the first hit that sets bHit.
			for (int i = 0; i < hits.Length && !bHit; i++)
			{
				isTip = false;
				RaycastHit2D hit = hits[i];
				if (hit.collider != null
					&& hit.collider.gameObject != shotOwner
					&& hit.collider.isTrigger == false)
				{
					// Other arrows, and the shooter's own Player collider found through its parent
					// Controller, are passed through, so the shot neither sticks to itself nor
					// slows down.
					if (hit.collider.gameObject.CompareTag("Arrow"))
					{
						isTip = true;
					}
					else if (hit.collider.gameObject.CompareTag("Player"))
					{
						Controller controller = hit.collider.gameObject.GetComponentInParent<Controller>();
						if (controller && controller == shotOwner)
						{
							// this fixed the self-colliding problem;
							// this remove the deceleration problem caused by collision
							isTip = true;
						}
					}

					if (!isTip)
					{
						// Clamping to the contact point stops the projectile at the surface.
						// Without RotateToVelocity, bHit stays false, and each later qualifying
						// hit overwrites nextPos again.
						nextPos = hit.point;

						if (rtv)
						{
							gravityForce = Vector3.zero;
							bHit = true;
							transform.position = nextPos; // set position first because rtv.HandleArrowCollision will need to check position
							rtv.HandleArrowCollision(hit.collider, nextPos);
						}
					}
				}
			}
		}

        // The history shifts before the move, so the next step's p - lastPos equals this step's
        // displacement.
        lastLastPos = lastPos;
        lastPos = p;
        transform.position = nextPos;
        transform.up = (nextPos - lastPos).normalized;

        // Impulse is cleared after one step; it keeps acting only through the displacement it
        // produced.
        impulse = Vector3.zero;

        if (transform.position.y < World.globals.level.DeathLine.position.y) Destroy(gameObject);
    }

    public void AddImpulse(Vector3 impulse)
    {
        this.impulse += impulse;
    }
}
