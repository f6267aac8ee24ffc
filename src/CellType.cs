/// <summary>
/// Background of a tower cell; the value indexes TowerCell.cellBackgrounds, and GOLDEN must stay 3.
/// </summary>
public enum CellType : int {
	WOODEN = 0,
	BRONZE = 1,
	SILVER = 2,
	GOLDEN = 3,
}
