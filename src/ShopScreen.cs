/*
 * Shop screen with card categories and a purchase page. cardsUI holds, for each category, the id
 * and object of each card, and the current category picks which list feeds the scrolling bar.
 * Scrolling refreshes the description and buttons for the centred card, pressing a card selects it
 * if it is unlocked, and unlocking updates the card, notifies CardsContainer and refreshes the
 * lock overlays. Category 3 swaps the card view for the purchase object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopScreen : ScrollableScreen,ScrollListener {
	public SwitchableButton[] categoryButtons;
	public FlagsBar cardsBar;
	protected List<List<ObjectId>> cardsUI;
	protected int currentCategory;
	public SpriteText descriptionLabel,selectedLabel;
	public GameObject selectButton;
	protected Card selectedCard;
	public GameObject rewardButton;
	public GameObject inAppButton;
	public GameObject cardsObject;
	public GameObject buyObject;

	/// <summary>
	/// Copies each category's cards into ObjectId lists in the same order, so a bar index maps
	/// straight to a card; the first category button starts switched on, and category 0 is shown.
	/// </summary>
	public void init(List<List<Card>> allCards, Camera cam) {
		cardsUI = new List<List<ObjectId>>();
		List<FlagsBar> bars = new List<FlagsBar>();
		bars.Add(cardsBar);
		scrollTouchHandler.init(bars,cam);
		
		

		int index = 0;

		for(int i = 0; i < allCards.Count;i++) {
			List<ObjectId> cardsList = new List<ObjectId>();
			for(index = 0; index < allCards[i].Count;index++) {
				ObjectId id = new ObjectId(allCards[i][index].cardId, allCards[i][index].gameObject);
				cardsList.Add(id);
			}
			cardsUI.Add(cardsList);
		}

		for(int i = 0; i < categoryButtons.Length;i++) {
			categoryButtons[i].init(this,i == 0);
		}
		
		cardsBar.setScrollListener(this);
		
		onCategoryPressed(0);

	}

	// Use this for initialization
	void Awake () {
	}

	public void nextCard() {
		cardsBar.swipeLeft();
	}

	public void prevCard() {
		cardsBar.swipeRight();
	}

	/// <summary>
	/// Looks up the centred card by the bar's selected index within the current category.
	/// </summary>
	public void onScroll(bool left) {
		int selectedIndex = cardsBar.getSelectedIndex ();
		ObjectId cardObjId = cardsUI[currentCategory][selectedIndex];
		Card card = cardObjId.obj.GetComponent<Card>();

		updateDescription(card);
	}

	/// <summary>
	/// Unlocked cards show their description and either the select button or a SELECTED label;
	/// locked cards show "?" and the reward button instead.
	/// </summary>
	protected void updateDescription(Card card) {
		if(card.isUnlocked()) {
			rewardButton.SetActive(false);
			descriptionLabel.Text = card.description;
			if(card.isSelected()) {
				selectButton.SetActive(false);
				selectedLabel.Text = "SELECTED";
			}
			else {
				selectButton.SetActive(true);
				selectedLabel.Text = string.Empty;
			}
		}
		else {
			selectButton.SetActive(false);
			descriptionLabel.Text = "?";
			selectedLabel.Text = string.Empty;
			rewardButton.SetActive(true);
		}

	}

	/// <summary>
	/// Walks the bar's flags by index against the current category's list, so both must hold the
	/// same cards in the same order.
	/// </summary>
	protected void updateLockedObjects() {
		for(int i = 0; i < cardsBar.flags.Count;i++) {
			ObjectId cardObjId = cardsUI[currentCategory][i];
			Card card = cardObjId.obj.GetComponent<Card>();
			if(card.isUnlocked()) {
				cardsBar.flags[i].setLocked(false);
			}
			else {
				cardsBar.flags[i].setLocked(true);
			}
		}
	}

	public void onPressed(ObjectContainer cont) {
		handleSelectCurrentCard();
	}

	public void setReadyForInApps() {
		inAppButton.SetActive(true);
	}

	/// <summary>
	/// Locked cards are ignored. The previous selection is cleared from both the card and the bar
	/// before the new one is marked, so only one card keeps the highlight.
	/// </summary>
	public void handleSelectCurrentCard() {
		int selectedIndex = cardsBar.getSelectedIndex ();
		ObjectId cardObjId = cardsUI[currentCategory][selectedIndex];
		Card card = cardObjId.obj.GetComponent<Card>();
		if(card.isUnlocked ()) {
			if(selectedCard != null) {
				selectedCard.setSelected(false);
				cardsBar.clearHiglight(selectedCard.cardId);
			}
			selectedCard = card;
			cardsBar.setHiglight(selectedCard.cardId);
			selectedCard.setSelected(true);
			CardsContainer.instance.handleCardSelected(selectedCard);
			updateDescription(selectedCard);
		}
	}

	/// <summary>
	/// Like handleSelectCurrentCard, but finds the card by id and does not notify CardsContainer;
	/// showCategory uses it to mark the stored choice when a category opens.
	/// </summary>
	protected void updateHiglightById(int cardId) {
		if(selectedCard != null) {
			selectedCard.setSelected(false);
			cardsBar.clearHiglight(selectedCard.cardId);
		}

		selectedCard = getCardById(cardsUI[currentCategory],cardId);
		selectedCard.setSelected(true);
		cardsBar.setHiglight(selectedCard.cardId);
	}

	/// <summary>
	/// Unlocks the UI copy of the centred card, then passes the matching card from CardsContainer,
	/// found by type and id, to handleCardsUnlocked.
	/// </summary>
	public void unlockCurrentCard() {
		int selectedIndex = cardsBar.getSelectedIndex ();
		ObjectId cardObjId = cardsUI[currentCategory][selectedIndex];
		Card card = cardObjId.obj.GetComponent<Card>();
		card.setUnlocked(true);
		Card realCard = CardsContainer.instance.getCard(card.cardType,card.cardId);
		List<Card> newUnlockedCards  = new List<Card>();
				newUnlockedCards.Add(realCard);
		CardsContainer.instance.handleCardsUnlocked(newUnlockedCards);
		updateLockedObjects();
		updateDescription(card);

	}

	protected Card getCardById(List<ObjectId> objs,int id) {
		for(int i = 0; i < objs.Count;i++) {
			if(objs[i].objId == id) {
				return objs[i].obj.GetComponent<Card>();
			}
		}
		return null;
	}
		
		/// <summary>
		/// Refreshes locks and description only for categories 0 and 1.
		/// </summary>
		public override void show () {
		base.show ();
		if(currentCategory < 2) {
			updateLockedObjects();
			onScroll (false);
		}
	}

	protected void updateCatButtons(int index) {
		currentCategory = index;
		for(int i = 0; i < categoryButtons.Length;i++) {
			categoryButtons[i].setEnabled(categoryButtons[i].index == index);
		}
	}

	/// <summary>
	/// Relies on updateCatButtons having already set currentCategory to index. For the BALL and
	/// GOALIE categories the stored choice is highlighted.
	/// </summary>
	protected void showCategory(int index) {
		cardsBar.init(cardsUI[currentCategory],Color.white,0);
		CardType type = (CardType)index;
		if(type == CardType.BALL) {
			updateHiglightById(CardsContainer.instance.getChosenBallId ());
		}
		else if(type == CardType.GOALIE) {
			updateHiglightById(CardsContainer.instance.getChosenGoalieShirt ());
		}
		updateLockedObjects();
		onScroll (false);
	}

	/// <summary>
	/// updateCatButtons must run first, since showCategory reads currentCategory.
	/// </summary>
	public void onCategoryPressed(int index) {
		updateCatButtons(index);

		if(index == 3) {
			if(cardsObject.activeInHierarchy) {
				cardsObject.SetActive(false);
			}
			if(!buyObject.activeInHierarchy) {
				buyObject.SetActive(true);
			}
		}
		else {
			if(!cardsObject.activeInHierarchy) {
				cardsObject.SetActive(true);
			}
			if(buyObject.activeInHierarchy) {
				buyObject.SetActive(false);
			}
			showCategory(index);
		}
	}
}
