/*
 * While the object is airborne, every frame casts a horizontal ray left and a horizontal ray right
 * from each sensor location and records whether any ray on each side hit something. On the first
 * frame that a side starts hitting, it plays landSfx once, with the volume set by horizontal speed
 * toward that side. Grounding clears both flags. Update does nothing if no GroundDetection is
 * found on this object.
 */
using UnityEngine;

public class AirbornCollisionDetection : MonoBehaviour {
    private GroundDetection groundDetection;
    public GameObject sensors;
    public GameObject[] sensorLocations;
    public bool midAirCollisionRight;
    public bool midAirCollisionLeft;
    public float maxDist;
    private Rigidbody2D rb;
    private Controller controller;
    private AudioSource audioSource;
    public AudioClip landSfx;

    // Start is called before the first frame update
    void Start() {
        groundDetection = GetComponent<GroundDetection>();
        rb = GetComponent<Rigidbody2D>();
        controller = GetComponent<Controller>();
        // The audio source comes from the sensors object, not from this one.
        audioSource = sensors.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        if (groundDetection) {
            if (groundDetection.grounded) {
                midAirCollisionRight = false;
                midAirCollisionLeft = false;
            } else {
                int right = 0;
                int left = 0;
                foreach (var sense in sensorLocations) {
                    // Inverting the Player layer bit lets the rays hit every layer except Player.
                    int layerMask = ~(1 << LayerMask.NameToLayer("Player"));
                    RaycastHit2D collisionR =
                        Physics2D.Raycast(sense.transform.position,
                                          new Vector2(1, 0),
                                          maxDist,
                                          layerMask);
                    if (collisionR) {
                        right++;
                    }
                    RaycastHit2D collisionL =
                        Physics2D.Raycast(sense.transform.position,
                                          new Vector2(-1, 0),
                                          maxDist,
                                          layerMask);
                    if (collisionL) {
                        left++;
                    }
                }
                if (!midAirCollisionRight && right > 0) {
                    // For example, an x velocity of 10 gives 0.5, and 40 gives 2, which is capped
                    // to 1.
                    float volume = rb.velocity.x / 20;
                    if (volume > 1) {
                        volume = 1;
                    }
                    audioSource.PlayOneShot(landSfx, volume);
                }
                if (!midAirCollisionLeft && left > 0) {
                    // The velocity is negated so that moving left gives a positive volume.
                    float volume = -rb.velocity.x / 20;
                    if (volume > 1) {
                        volume = 1;
                    }
                    audioSource.PlayOneShot(landSfx, volume);
                }
                midAirCollisionRight = right > 0;
                midAirCollisionLeft = left > 0;
            }
        }
    }
}
