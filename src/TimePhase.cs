/// <summary>
/// Time phases numbered 0 to 3: base time, its addition, extra time, and the addition to extra
/// time.
/// </summary>
public enum TimePhase : int {
	BASE_TIME = 0,
	BASE_ADDITION = 1,
	BASE_EXTRA_TIME = 2,
	EXTRA_ADDITION = 3,
}
