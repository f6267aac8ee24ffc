/// <summary>
/// The kind of arena; MATCH is 0, the default.
/// </summary>
public enum EnvironmentType : int {
	MATCH = 0,
}
