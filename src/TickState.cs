/// <summary>
/// Four tick states with NO as zero, and therefore the default, followed by EMPTY, OK and FAIL.
/// </summary>
public enum TickState : int {
	NO = 0,
	EMPTY = 1,
	OK = 2,
	FAIL = 3,
}
