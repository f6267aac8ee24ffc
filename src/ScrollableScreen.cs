using UnityEngine;

/// <summary>
/// A screen with scrolled bars; the touch handler runs every frame while the screen is shown.
/// </summary>
public class ScrollableScreen : GameScreen {
	public ScrolledBarsInputHandler scrollTouchHandler;

	public override void hide() {
		base.hide();
		scrollTouchHandler.resetInput();
	}

	void Update() {
		if(isVisible()) {
			scrollTouchHandler.handleTouch();
		}
	}
}
