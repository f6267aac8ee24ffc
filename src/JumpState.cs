/// <summary>
/// Two jump directions: UP is zero and DOWN is one.
/// </summary>
public enum JumpState : int {
	UP = 0,
	DOWN = 1,
}
