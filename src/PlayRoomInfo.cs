public class PlayRoomInfo
{
	/// <summary>
	/// Four seats, one per player in the room. Slots hold whatever PlayerInfo the caller stores.
	/// </summary>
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

	/// <summary>
	/// nMyIndex is printed under the label nGameIndex. The users array is not included.
	/// </summary>
	public static string GetInfoString()
	{
		string text = string.Empty;
		string text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"nBaseMoney:",
			PlayRoomInfo.nBaseMoney,
			"\n"
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"nNumber:",
			PlayRoomInfo.nNumber,
			"\n"
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"nGameIndex:",
			PlayRoomInfo.nMyIndex,
			"\n"
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"nNextOverMoney:",
			PlayRoomInfo.nNextOverMoney,
			"\n"
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"bLock:",
			PlayRoomInfo.bLock,
			"\n"
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"nDealerIdx:",
			PlayRoomInfo.nDealerIdx,
			"\n"
		});
		return text;
	}
}
