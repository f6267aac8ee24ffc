/// <summary>
/// How a match is captured: EVERYPLAY (0) records video, GIF keeps snapshots for a GIF.
/// </summary>
public enum CaptureType : int {
	EVERYPLAY = 0,
	GIF = 1,
}
