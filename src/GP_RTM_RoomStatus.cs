/// <summary>
/// Room states numbered 0 to 3, with -1 reserved for ROOM_VARIANT_DEFAULT.
/// </summary>
public enum GP_RTM_RoomStatus : int {
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3,
}
