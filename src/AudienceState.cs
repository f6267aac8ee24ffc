/// <summary>
/// The crowd's mood; NORMAL is 0, the state it falls back to.
/// </summary>
public enum AudienceState : int {
	NORMAL = 0,
}
