/*
 * Lists three status bar treatments as integers: Ignore 0, RespectButtons 1 and Respect 2.
 */
namespace ChartboostSDK {
	public enum CBStatusBarBehavior : int {
		Ignore = 0,
		RespectButtons = 1,
		Respect = 2,
	}
}
