using System.Collections.Generic;
using UnityEngine;

public partial class BotInput : MonoBehaviour {

    /// <summary>
    /// The world-space path the bot is walking, first node first; null when no course is plotted.
    /// </summary>
    List<Vector3> currentCourse;
}
