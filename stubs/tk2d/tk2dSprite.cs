// Stand-in for 2D Toolkit's tk2dSprite: a sprite component that only remembers which sprite it shows.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    // Name of the sprite shown now.
    public string spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}
