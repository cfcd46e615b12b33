using UnityEngine;

/// <summary>
/// Damages players in the zone. Last hit times are kept on the player per damage type, so zones
/// sharing a damagetype share one cooldown.
/// </summary>
public class AreaDamage : MonoBehaviour {
    public bool repeating;
    public float damage = 10;
    public float damageRate = 2;
    public DamageSource damagetype = DamageSource.UNKNOWN;

    void OnTriggerEnter2D(Collider2D other) {
        //If the object entering the trigger zone has the tag player attached to it do to following
        if (other.gameObject.CompareTag("Player")) {
            // Locate the player controller component and call said players Damage method
            Controller playerController =
                other.gameObject.GetComponentInParent<Controller>();
            if (playerController) {
                // A damage type with no recorded time hits at once.
                if (playerController.lastAreaDamagedTimes
                        .ContainsKey(damagetype)) {
                    // A non-repeating zone hits on every entry. A repeating zone skips entry
                    // damage within damageRate seconds of the last hit, so leaving and re-entering
                    // doesn't reset the cooldown.
                    if (!repeating ||
                        playerController.lastAreaDamagedTimes[damagetype] +
                            damageRate <
                        Time.time) {
                        playerController.Damage(damage, damagetype);
                        playerController.lastAreaDamagedTimes[damagetype] =
                            Time.time;
                    }
                } else {
                    playerController.Damage(damage, damagetype);
                    playerController.lastAreaDamagedTimes[damagetype] =
                        Time.time;
                }
            }
        }
    }

    //Deals damage whilst staying in the collider if repeating is checked.
    void OnTriggerStay2D(Collider2D other) {
        if (repeating && other.gameObject.CompareTag("Player")) {
            // Locate the player controller component and call said players Damage method
            Controller playerController =
                other.gameObject.GetComponentInParent<Controller>();
            // Ticks only on the player's own turn. With damageRate 2 and a hit at 5.0, the next
            // hit comes after 7.0.
            if (playerController && playerController.IsMyTurn) {
                if (playerController.lastAreaDamagedTimes
                        .ContainsKey(damagetype)) {
                    if (playerController.lastAreaDamagedTimes[damagetype] +
                            damageRate <
                        Time.time) {
                        playerController.Damage(damage, damagetype);
                        playerController.lastAreaDamagedTimes[damagetype] =
                            Time.time;
                    }
                } else {
                    playerController.Damage(damage, damagetype);
                    playerController.lastAreaDamagedTimes[damagetype] =
                        Time.time;
                }
            }
        }
    }
}
