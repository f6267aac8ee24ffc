/// <summary>
/// Music categories: the continents take 0 to 5, followed by ALL at 6 and MENU at 7.
/// </summary>
public enum MusicType : int {
	EUROPE = 0,
	AFRICA = 1,
	ASIA = 2,
	NORTH_AMERICA = 3,
	SOUTH_AMERICA = 4,
	OCEANIA = 5,
	ALL = 6,
	MENU = 7,
}
