/// <summary>
/// Player movement states: standing is 0, running is 1 and aiming is 2.
/// </summary>
public enum PlayerState : int {
	STAND = 0,
	RUN = 1,
	AIMING = 2,
}
