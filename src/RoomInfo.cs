using System.Text;

public class RoomInfo
{
	public byte nChannel;							// 채널
	public long lBaseCredit;						// 기본금액
	public short nNumber;							// 방번호
	public string strTitle;							// 방제
	public short nMaxUsers;							// 최대 인원수
	public bool bIsPlaying;							// 게임중 여부
	public bool bLock;								// 잠김 여부
	public short nUserCount;						// 현재 인원수
	public PlayerInfo[] user;						// 플레이어 정보

	public RoomInfo()
	{
		Initialize();
	}

	public void Initialize()
	{
		nChannel = 0;
		lBaseCredit = 0;
		nNumber = 0;
		strTitle = string.Empty;
		// The seat array and both loops take the same constant, but changing this field alone does
		// not resize the seats.
		nMaxUsers = GD.DF_MAX_USER_COUNT;
		bIsPlaying = false;
		bLock = false;

		nUserCount = 0;
		// Replaces the seats with four new players, each with a fresh random photo; held
		// references to the old players stop tracking this room.
		user = new PlayerInfo[GD.DF_MAX_USER_COUNT];
		for(byte i=0; i<GD.DF_MAX_USER_COUNT; ++i)
		{
			user[i] = new PlayerInfo();
		}
	}

	public string GetInfoString()
	{
		StringBuilder sLog = new StringBuilder();
		sLog.Append("nChannel:" + nChannel + "\n");
		sLog.Append("lBaseCredit:" + lBaseCredit + "\n");
		sLog.Append("nNumber:" + nNumber + "\n");
		sLog.Append("strTitle:" + strTitle + "\n");
		sLog.Append("nMaxUsers:" + nMaxUsers + "\n");
		sLog.Append("bIsPlaying:" + bIsPlaying + "\n");
		sLog.Append("bLock:" + bLock + "\n");
		sLog.Append("nUserCount:" + nUserCount + "\n");

		for(byte i=0; i<GD.DF_MAX_USER_COUNT; ++i)
		{
			sLog.Append(user[i].GetInfoString());
		}

		return sLog.ToString();
	}
}
