/// <summary>
/// Option buttons indexed 0 to 2: music, sound and capturing.
/// </summary>
public enum OptionsButtons : int {
	MUSIC = 0,
	SOUND = 1,
	CAPTURING = 2,
}
