// Stand-in for the third-party package Destructible 2D (namespace Destructible2D, component
// D2dDestructible), which is not in the repository. Written from its callers in src/ (World.cs,
// GameLevel.cs, BotInput.cs, ChasePlayer.cs), which only read the alpha texture of the level's
// ground and its size: a texel whose alpha is above the threshold is solid ground.
using UnityEngine;

namespace Destructible2D
{
    public class D2dDestructible : MonoBehaviour
    {
        public Texture2D AlphaTex;

        public int AlphaWidth => AlphaTex.width;

        public int AlphaHeight => AlphaTex.height;
    }
}
