/// <summary>
/// Two animations: SCREAM is zero and TALK is one.
/// </summary>
public enum SedziaAnim : int {
	SCREAM = 0,
	TALK = 1,
}
