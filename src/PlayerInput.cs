using UnityEngine;
using UnityEngine.Networking;

/// <summary> Player Input Script </summary>
public class PlayerInput : NetworkBehaviour {

    // Control input vectors
    float AttackAngle = 0;
    float AttackPower;

    bool weTriggeredJump = false;

    #region - Main Diferences in Setup of Network identity and destroy -
    private void Start() {

        // Only the local player keeps its input script
        if (!isLocalPlayer) {
            // Destroy(this) removes only this component, so remote copies keep their GameObject
            // and other scripts.
            Destroy(this);
        }
    }
    #endregion

    /// <summary> Our Controll of our game Logic </summary>
    void Update() {
        Controller p = World.globals.currentPlayer;

        if (p.isBot) return;

        // Input goes to whatever the current player is controlling, not to the player itself.
        if (p.controlling)
            p = p.controlling;

        if (Input.GetKey(KeyCode.D))
            p.horizAxis = 1;
        else if (Input.GetKey(KeyCode.A))
            p.horizAxis = -1;
        // The axis is zeroed only when the released key's opposite isn't held; with both held, D
        // wins above.
        if (Input.GetKeyUp(KeyCode.D) && !Input.GetKey(KeyCode.A) || Input.GetKeyUp(KeyCode.A) && !Input.GetKey(KeyCode.D))
            p.horizAxis = 0;

        bool spaceBarPressed = Input.GetKeyDown(KeyCode.Space);
        if (spaceBarPressed) {
            // The flag ensures JumpUp follows only a jump this script started. On the press frame
            // GetKey is also true, so JumpUp waits for release.
            weTriggeredJump = true;
            p.JumpDown();
        }
        bool lastSpaceBarPressed = Input.GetKey(KeyCode.Space);
        if (!lastSpaceBarPressed && weTriggeredJump) {
            weTriggeredJump = false;
            p.JumpUp();
        }

        if (Input.GetKeyUp(KeyCode.F)) {
            // Mirrors the rotation of Vector3.left by facing direction.
            int NegativeOrPositive = p.facingLeft ? 1 : -1;
            // The shot keeps the power the aim already has, such as the last drag's.
            AttackPower = p.AttackVector.magnitude;
            p.NetworkAttackVector = Quaternion.Euler(0,0, AttackAngle * NegativeOrPositive) * Vector3.left * AttackPower;
            p.NetworkFireBow = true;
        }
        if (Input.GetKeyDown(KeyCode.F))
            p.NetworkAimBow = true;

        // The angle changes by one degree per frame, with no bound.
        if (p.AimBow) {
            if (Input.GetKey(KeyCode.UpArrow))
                AttackAngle += 1;
            if (Input.GetKey(KeyCode.DownArrow))
                AttackAngle -= 1;
        }
    }

    #region - Difference between Serialization and deserialization -
    // This is not doing much in particular but is best to keep all the methods in here;
    public override bool OnSerialize(NetworkWriter writer, bool forceAll) {
        // Returning false reports no state change.
        return false;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState) {
    }

    void UNetVersion() {

    }
    #endregion
}
