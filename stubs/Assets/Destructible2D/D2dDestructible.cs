// Stand-in for the third-party package Destructible 2D (namespace Destructible2D, component
// D2dDestructible), which is not in the repository. Written from its callers in src/ (World.cs,
// GameLevel.cs, BotInput.cs, ChasePlayer.cs), which only read the alpha texture of the level's
// ground and its size: a texel whose alpha is above the threshold is solid ground.
using UnityEngine;

namespace Destructible2D
{
    public class D2dDestructible : MonoBehaviour
    {
        [SerializeField]
        Texture2D alphaTex;

        /// <summary>
        /// The ground's alpha texture. When none was set, it is taken once from the pixels of the
        /// sprite on this object's SpriteRenderer (a copy, so the sprite's texture is left alone);
        /// with neither it is null.
        /// </summary>
        public Texture2D AlphaTex
        {
            get
            {
                if (alphaTex == null)
                {
                    alphaTex = FromSprite();
                }
                return alphaTex;
            }
            set
            {
                alphaTex = value;
            }
        }

        /// <summary>Width of the alpha texture in texels (0 without one).</summary>
        public int AlphaWidth
        {
            get
            {
                Texture2D t = AlphaTex;
                return t != null ? t.width : 0;
            }
        }

        /// <summary>Height of the alpha texture in texels (0 without one).</summary>
        public int AlphaHeight
        {
            get
            {
                Texture2D t = AlphaTex;
                return t != null ? t.height : 0;
            }
        }

        Texture2D FromSprite()
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr == null || sr.sprite == null || sr.sprite.texture == null)
            {
                return null;
            }

            Rect r = sr.sprite.rect;
            int x = (int)r.x;
            int y = (int)r.y;
            int w = (int)r.width;
            int h = (int)r.height;
            if (w <= 0 || h <= 0)
            {
                return null;
            }

            Texture2D copy = new Texture2D(w, h, TextureFormat.RGBA32, false);
            copy.SetPixels(sr.sprite.texture.GetPixels(x, y, w, h));
            copy.Apply();
            return copy;
        }
    }
}
