using UnityEngine;

/// <summary>
/// Something a bot has in view: an opponent to shoot at or a supply drop to collect.
/// </summary>
public class TargetInfo
{
    /// <summary>The opponent or drop itself.</summary>
    public GameObject gameObject;
    /// <summary>For a drop choice, its distance per point of value; the choices are sorted on this, lowest first.</summary>
    public float score;
    /// <summary>True once the bot no longer knows where the target is.</summary>
    public bool lostTarget;
    /// <summary>Where the target was last seen.</summary>
    public Vector3 lastPosition;
}
