using UnityEngine;

/// <summary>
/// A shop card (a ball or a goalie shirt). The scene sets id, type and description; CardsContainer
/// sets the unlocked and selected state.
/// </summary>
public class Card : MonoBehaviour {
	public int cardId;
	public CardType cardType;
	public string description;
	public Color color = Color.white;
	protected bool unlocked;
	protected bool selected;

	public bool isUnlocked() {
		return unlocked;
	}

	public void setUnlocked(bool flag) {
		unlocked = flag;
	}

	// True for the chosen card of its category.
	public bool isSelected() {
		return selected;
	}

	public void setSelected(bool flag) {
		selected = flag;
	}

	// Keeps the tint and passes it to the card's sprite, if it has one.
	public void setColor(Color c) {
		color = c;
		PackedSprite sprite = GetComponentInChildren<PackedSprite>();
		if(sprite != null) {
			sprite.SetColor(c);
		}
	}
}
