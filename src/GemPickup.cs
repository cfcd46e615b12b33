using UnityEngine;

/// <summary>
/// Picks a random sprite and matching value when both arrays have the same length; otherwise the
/// Value set in the Inspector stays.
/// </summary>
public class GemPickup : MonoBehaviour {

	public int Value;
	public GameObject pickupEffect;

	public Sprite[] gemTypes;
	public int[] valueTypes;

	bool pickedUp;

	void Start() {
		if(gemTypes.Length > 0 && valueTypes.Length == gemTypes.Length) {
			int rand = Random.Range(0, gemTypes.Length);
			GetComponent<SpriteRenderer>().sprite = gemTypes[rand];
			Value = valueTypes[rand];
		}
	}

	public void OnTriggerEnter2D(Collider2D col) {
		Controller c = col.gameObject.GetComponentInParent<Controller>();
		// Picked up once only: Destroy waits for the frame's end, and a character touches with
		// more than one collider.
		if(c && !pickedUp) {
			pickedUp = true;
			// The value counts toward both this match's stats and the saved player total.
			c.jemsCollected += Value;
			World.globals.db.playerInfo.data.jems += Value;
			World.globals.level.GemsRemaining--;
			// create pickup effect
			if(pickupEffect) {
				GameObject effect = Instantiate(pickupEffect);
				effect.transform.position = transform.position;
				Destroy(effect, 3);
			}

			Destroy(gameObject);
		}
	}
}
