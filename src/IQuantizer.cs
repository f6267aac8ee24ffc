/// <summary>
/// Declares training on either Color or Color32 arrays, a Palette of Color values, and a UseColor32
/// flag.
/// </summary>
public interface IQuantizer {
	bool UseColor32 { get; }
	void Train(UnityEngine.Color[] colors);
	void Train(UnityEngine.Color32[] colors);
	UnityEngine.Color[] Palette { get; }
}
