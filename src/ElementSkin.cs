/*
 * Shows either the top or bottom variant of a sprite element by team side, and can mirror both
 * variants horizontally.
 */
using UnityEngine;

public class ElementSkin : MonoBehaviour
{
    public GameObject topObject;
    public GameObject bottomObject;

    public void setSide(TeamSide ts)
    {
        topObject.SetActive(ts == TeamSide.TOP);
        bottomObject.SetActive(ts == TeamSide.BOTTOM);
    }

    public void flip()
    {
        PackedSprite skin = topObject.GetComponent<PackedSprite>();
        // Negating the width mirrors the sprite; calling flip twice restores it.
        skin.SetSize(-skin.width, skin.height);

        skin = bottomObject.GetComponent<PackedSprite>();
        skin.SetSize(-skin.width, skin.height);
    }
}
