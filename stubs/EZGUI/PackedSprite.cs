// Stand-in for EZ GUI's PackedSprite (AnBSoft): a sprite that keeps its size and colour; nothing is drawn.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;
	public Color color = Color.white;

	public Color Color
	{
		set { SetColor(value); }
	}

	// A negative width is a mirrored sprite.
	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
