/// <summary>
/// NOT_ACTIVE is 0, so a new crosshair is not aiming.
/// </summary>
public enum CrosshairState : int {
	NOT_ACTIVE = 0,
	AIMING = 1,
}
