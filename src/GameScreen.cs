using UnityEngine;

/// <summary>
/// Base of every screen. Subclasses hide Awake/Update, so nothing here relies on them.
/// </summary>
public class GameScreen : MonoBehaviour {
	public UIPanel[] panels;
	protected bool visible;

	public virtual void show() {
		gameObject.SetActive(true);
		for(int i = 0; i < panels.Length;i++) {
			panels[i].BringIn();
		}
		visible = true;
	}

	public virtual void hide() {
		for(int i = 0; i < panels.Length;i++) {
			panels[i].Dismiss();
		}
		visible = false;
	}

	public bool isVisible() {
		return visible;
	}
}
