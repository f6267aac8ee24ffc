/*
 * Draws a stat bar whose width is the value times initialWidth, with the value shown as a
 * percentage: 0.75 gives width 0.99 and label 75. setValue jumps straight to a value, while
 * animateTo eases from the current value over about a third of a second.
 */
using UnityEngine;
using System.Collections;

public class StatsStripe : MonoBehaviour {
	public PackedSprite stripe;
	public SpriteText valText;
	protected float destVal;
	protected float curVal;
	protected float startVal;
	public float initialWidth = 1.32f;
	protected float animateTime = 1f;
	protected float animSpeed = 3f;

	public void setValue(float val) {
		if(val < 0) {
			val = 0;
		}
		curVal = val;
		updateToCurVal();
	}

	protected void updateToCurVal() {
		stripe.SetSize(curVal*initialWidth,stripe.height);
		if(valText != null) {
			int intVal = Mathf.RoundToInt(curVal*100);
			valText.Text = string.Empty+intVal;
		}
	}

	/// <summary>
	/// Coroutine that waits t seconds, then starts animateTo.
	/// </summary>
	public IEnumerator scheduledAnimate(float val,float t) {
		yield return new WaitForSeconds(t);
		animateTo(val);
	}

	public void animateTo(float val) {
		if(val < 0) {
			val = 0;
		}
		destVal = val;
		startVal = curVal;
		animateTime = 0f;
	}

	protected void anim() {
		if(animateTime < 1) {
			animateTime += Time.deltaTime*animSpeed;
			curVal = Mathf.Lerp(startVal, destVal,animateTime);
			updateToCurVal();
		}
	}

	void Update() {
		anim();
	}
}
