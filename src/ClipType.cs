/// <summary>
/// What a SoundBank plays; the engine looks its banks up by this.
/// </summary>
public enum ClipType : int {
	KICK = 0,
	WHISTLE = 1,
	FOUL = 2,
	SLIDE = 3,
}
