using UnityEngine;
using System.Text;

public class PlayerInfo
{
	public byte		nIndex;						// 유저번호
	public string	sID;						// ID
	public long		nCredit;					// 자산
	public short	nLevel;						// 레벨
	public short	nSex;						// 성별 : Male(0), Female(1)
	public string	strPhotoUrl;

	public PlayerInfo()
	{
		Reset();
	}

	/// <summary>
	/// The int Random.Range excludes its max, picking entries 0 to 11, so GD.g_AIInfo must hold at
	/// least 12 entries and be filled before any PlayerInfo or RoomInfo is built.
	/// </summary>
	public void Reset()
	{
		nIndex		= 99;
		sID			= string.Empty;

		nCredit		= 0;
		nLevel		= 0;
		nSex		= 0;
		// AIInfo.cs에 있는 AI 정보를 랜덤으로 
		strPhotoUrl		= GD.g_AIInfo[Random.Range(0, 12)].m_Picture;
	}

	public string GetInfoString()
	{
		StringBuilder sLog = new StringBuilder();
		sLog.Append("sID:" + sID + "\n");
		sLog.Append("nCredit:" + nCredit + "\n");
		sLog.Append("nLevel:" + nLevel + "\n");
		sLog.Append("nSex:" + nSex + "\n");
		sLog.Append("strPhotoUrl:" + strPhotoUrl + "\n");

		return sLog.ToString();
	}
}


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
		// The seat array and both loops are fixed at 4, so changing this value alone does not
		// resize the seats.
		nMaxUsers = 4;
		bIsPlaying = false;
		bLock = false;

		nUserCount = 0;
		// Replaces the seats with four new players, each with a fresh random photo; held
		// references to the old players stop tracking this room.
		user = new PlayerInfo[4];
		for(byte i=0; i<4; ++i)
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

		for(byte i=0; i<4; ++i)
		{
			sLog.Append(user[i].GetInfoString());
		}

		return sLog.ToString();
	}
}
