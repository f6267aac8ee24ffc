/// <summary>
/// Shot states with EMPTY as zero, and therefore the default, followed by MISSED and SHOT.
/// </summary>
public enum ShootState : int {
	EMPTY = 0,
	MISSED = 1,
	SHOT = 2,
}
