using UnityEngine;

/// <summary>
/// Music, sound and capturing toggles; each ToggleBut.index is an OptionsButtons value. The choices
/// are kept in PlayerStats.
/// </summary>
public class OptionsScreen : GameScreen, ToggleListener {
	public ToggleBut[] toggles;
	protected bool inited;

	// ToggleBut.init adds its press handlers on every call, so the toggles are set up only once.
	public override void show() {
		base.show();
		if(!inited) {
			for(int i = 0; i < toggles.Length;i++) {
				toggles[i].init(this, getState((OptionsButtons)toggles[i].index));
			}
			inited = true;
		}
	}

	protected bool getState(OptionsButtons button) {
		PlayerStats stats = PlayerStats.getInstance();
		if(button == OptionsButtons.MUSIC) {
			return stats.getMusic();
		}
		if(button == OptionsButtons.SOUND) {
			return stats.getSound();
		}
		return stats.getCapturing();
	}

	public void onTogglePressed(int index, bool state) {
		PlayerStats stats = PlayerStats.getInstance();
		if((OptionsButtons)index == OptionsButtons.MUSIC) {
			stats.setMusic(state);
			GameEngine.instance.playMusic(MusicType.MENU);
		}
		else if((OptionsButtons)index == OptionsButtons.SOUND) {
			stats.setSound(state);
		}
		else {
			stats.setCapturing(state);
		}
	}
}
