using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The part of Controller the networking weaver generates: a setter per SyncVar, each owning one
/// dirty bit in declaration order (AimBow 1 through JetpackOn 256), and the Call* senders of the
/// ClientRpc and Command. A match runs in one process, so a ClientRpc or Command runs at once.
/// </summary>
public partial class Controller : NetworkBehaviour
{
	/// <summary>
	/// The skin colour saved on first entering Frozen or Slowed, put back when leaving them.
	/// </summary>
	Color PlayerOriginalSkinColor;

	public bool NetworkAimBow
	{
		get
		{
			return this.AimBow;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.AimBow, 1U);
		}
	}

	public bool NetworkisBowAiming
	{
		get
		{
			return this.isBowAiming;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.isBowAiming, 2U);
		}
	}

	public bool NetworkreadyToFire
	{
		get
		{
			return this.readyToFire;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.readyToFire, 4U);
		}
	}

	public bool NetworkFireBow
	{
		get
		{
			return this.FireBow;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.FireBow, 8U);
		}
	}

	public Vector3 NetworkAttackVector
	{
		get
		{
			return this.AttackVector;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector3>(value, ref this.AttackVector, 16U);
		}
	}

	public bool NetworkfacingLeft
	{
		get
		{
			return this.facingLeft;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.facingLeft, 32U);
		}
	}

	public bool NetworkDead
	{
		get
		{
			return this.Dead;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.Dead, 64U);
		}
	}

	public bool NetworkIsMyTurn
	{
		get
		{
			return this.IsMyTurn;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.IsMyTurn, 128U);
		}
	}

	public bool NetworkJetpackOn
	{
		get
		{
			return this.JetpackOn;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.JetpackOn, 256U);
		}
	}

	/// <summary>
	/// Sends RpcPlayerTurnStarted to every client; the host's own client runs it at once.
	/// </summary>
	public void CallRpcPlayerTurnStarted()
	{
		this.RpcPlayerTurnStarted();
	}

	/// <summary>
	/// Sends CmdPlayerTurnStarted to the server, which runs it at once in this one-process match.
	/// </summary>
	public void CallCmdPlayerTurnStarted()
	{
		this.CmdPlayerTurnStarted();
	}
}
