/// <summary>
/// The value indexes PlayerStats.dictKeys, which has one key, so TROPHIES_DICT must be 0.
/// </summary>
public enum DictionaryType : int {
	TROPHIES_DICT = 0,
}
