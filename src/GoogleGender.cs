/// <summary>
/// Gender values with Unknown as zero, so a field that was never set reads as Unknown.
/// </summary>
public enum GoogleGender : int {
	Unknown = 0,
	Male = 1,
	Female = 2,
}
