using UnityEngine;

public partial class World : MonoBehaviour
{
    /// <summary>
    /// Where each character was last stamped as blocked in the pathfinding grid, by allPlayers index.
    /// Null until UpdatePlayerBlockingForPathfinding first fills it.
    /// </summary>
    Vector3[] allPlayerLastPathfindingPositions;
}
