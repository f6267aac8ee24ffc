// Stand-in for EZ GUI's SpriteText (AnBSoft): a text label that keeps its text and colour; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	// Plain width of one character at characterSize 1, in world units.
	public const float charWidth = 0.5f;
	public float characterSize = 1f;
	public string text = "";
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public float GetWidth(string s)
	{
		return s.Length * charWidth * characterSize;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
