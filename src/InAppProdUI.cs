/*
 * Binds one shop row to a product. init fills the value and price labels, hides whichever of the
 * buy and watch buttons does not apply, and subscribes the remaining button. Pressing it buys the
 * consumable or non-consumable product, or, for any other buttonType, asks the engine for a video
 * that rewards value.
 */
using UnityEngine;

public class InAppProdUI : MonoBehaviour {
	public SpriteText priceLabel;
	public UIButton buyBut;
	public UIButton watchBut;
	protected UIButton buyButton;
	public SpriteText valueLabel;
	public int value;
	protected GameEngine gameEngine;
	public ProductsConsumable typeCons;
	public ProductsNonConsumable typeNonCons;
	public ButtonType buttonType;

	/// <summary>
	/// Must run before any press, since onButtonPressed uses gameEngine.
	/// </summary>
	public void init(GameEngine gameE) {
		gameEngine = gameE;
		valueLabel.Text = string.Empty+value;
		if(buttonType == ButtonType.CONSUMABLE) {
			priceLabel.Text = gameEngine.purchaser.getProductPrice(typeCons);
			watchBut.gameObject.SetActive(false);
			buyButton = buyBut;
		}
		else if(buttonType == ButtonType.NONCONSUMABLE) {
			priceLabel.Text = gameEngine.purchaser.getProductPrice(typeNonCons);
			watchBut.gameObject.SetActive(false);
			buyButton = buyBut;
		}
		else {
			priceLabel.Text = "WATCH VIDEO";
			buyBut.gameObject.SetActive(false);
			buyButton = watchBut;
		}

		buyButton.AddValueChangedDelegate(onButtonPressed);
		
	}
	
	private void onButtonPressed(IUIObject obj) {
		if(buttonType == ButtonType.CONSUMABLE) {
			gameEngine.purchaseProduct(typeCons);
		}
		else if(buttonType == ButtonType.NONCONSUMABLE) {
			gameEngine.purchaseProduct(typeNonCons);
		}
		else {
			gameEngine.watchVideoForMoney(value);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
