/// <summary>
/// Plist value kinds: the scalar types are numbered 0 to 3, followed by the containers Array (4)
/// and Dictionary (5).
/// </summary>
public enum ISD_PlistValueTypes : int {
	String = 0,
	Integer = 1,
	Float = 2,
	Boolean = 3,
	Array = 4,
	Dictionary = 5,
}
