/// <summary>
/// Editor notification kinds numbered 0 to 3: message, achievement, leaderboards and error.
/// </summary>
public enum SA_EditorNotificationType : int {
	Message = 0,
	Achievement = 1,
	Leaderboards = 2,
	Error = 3,
}
