/*
 * Thin wrappers over Resources.Load for a sprite or a texture; a path with no such asset gives
 * null.
 */
using UnityEngine;

public class ResourceTool
{
    public class ImgPrefab
    {
        public static Sprite loadSprite(string path)
        {
            return Resources.Load<Sprite>(path);
        }

        public static Texture2D loadTexture2(string path)
        {
            return Resources.Load<Texture2D>(path);
        }
    }
}
