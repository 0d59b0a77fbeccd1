/// <summary>
/// Static state of the current room: a user array sized by GD.DF_MAX_USER_COUNT when the type is
/// first used, plus scalar room fields and their text dump.
/// </summary>
public class PlayRoomInfo
{
	public static PlayerInfo[] users = new PlayerInfo[GD.DF_MAX_USER_COUNT];

	public static long nBaseMoney;

	public static short nNumber;

	public static byte nMyIndex;

	public static long nNextOverMoney;

	public static bool bLock;

	public static byte nDealerIdx;

	public PlayRoomInfo()
	{
	}

	public static string GetInfoString()
	{
		string text = string.Empty;
		text = text + "nBaseMoney:" + PlayRoomInfo.nBaseMoney + "\n";
		text = text + "nNumber:" + PlayRoomInfo.nNumber + "\n";
		// nMyIndex is printed under the label nGameIndex, and the users array is not part of the
		// dump.
		text = text + "nGameIndex:" + PlayRoomInfo.nMyIndex + "\n";
		text = text + "nNextOverMoney:" + PlayRoomInfo.nNextOverMoney + "\n";
		text = text + "bLock:" + PlayRoomInfo.bLock + "\n";
		text = text + "nDealerIdx:" + PlayRoomInfo.nDealerIdx + "\n";
		return text;
	}
}
