using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The master cards of every category (scene data) and their unlocked and chosen state, kept in
/// PlayerStats. Card ids are unique over all categories, since one list holds the unlocked ids.
/// </summary>
public class CardsContainer : MonoBehaviour {
	public static CardsContainer instance;
	public List<Card> balls, goalieShirts;

	void Awake() {
		instance = this;
		// PlayerStats is ready once the engine's Awake, which runs first, has loaded the prefs.
		if(PlayerStats.getInstance() != null) {
			init();
		}
	}

	/// <summary>
	/// Marks the stored unlocked cards, and the first card of each category, as unlocked, and the
	/// stored chosen cards as selected.
	/// </summary>
	public void init() {
		List<int> unlockedIds = PlayerStats.getInstance().loadList(ListType.UNLOCKED_CARDS);
		List<List<Card>> all = getAllCards();
		for(int i = 0; i < all.Count;i++) {
			int chosenId = getChosenId((CardType)i);
			for(int k = 0; k < all[i].Count;k++) {
				all[i][k].setUnlocked(k == 0 || unlockedIds.Contains(all[i][k].cardId));
				all[i][k].setSelected(all[i][k].cardId == chosenId);
			}
		}
	}

	// One list per category, in CardType order.
	public List<List<Card>> getAllCards() {
		List<List<Card>> all = new List<List<Card>>();
		all.Add(balls);
		all.Add(goalieShirts);
		return all;
	}

	protected List<Card> getCards(CardType type) {
		return type == CardType.BALL ? balls : goalieShirts;
	}

	public Card getCard(CardType type, int cardId) {
		List<Card> cards = getCards(type);
		for(int i = 0; i < cards.Count;i++) {
			if(cards[i].cardId == cardId) {
				return cards[i];
			}
		}
		return null;
	}

	protected int getChosenId(CardType type) {
		return type == CardType.BALL ? getChosenBallId() : getChosenGoalieShirt();
	}

	public void handleCardSelected(Card card) {
		if(card.cardType == CardType.BALL) {
			PlayerStats.getInstance().storeBallId(card.cardId);
		}
		else {
			PlayerStats.getInstance().storeGoalieShirtId(card.cardId);
		}
	}

	// Adds the cards to the stored unlocked ids.
	public void handleCardsUnlocked(List<Card> cards) {
		List<int> unlockedIds = PlayerStats.getInstance().loadList(ListType.UNLOCKED_CARDS);
		for(int i = 0; i < cards.Count;i++) {
			cards[i].setUnlocked(true);
			if(!unlockedIds.Contains(cards[i].cardId)) {
				unlockedIds.Add(cards[i].cardId);
			}
		}
		PlayerStats.getInstance().persistList(unlockedIds, ListType.UNLOCKED_CARDS);
	}

	public int getChosenBallId() {
		return PlayerStats.getInstance().getSelectedBallId();
	}

	public int getChosenGoalieShirt() {
		return PlayerStats.getInstance().getSelectedGoalieShirtId();
	}
}
