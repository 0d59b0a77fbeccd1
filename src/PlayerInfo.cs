/*
 * Holds one player's index, ID, credit, level, sex and photo URL; Reset takes the photo from a
 * random GD.g_AIInfo entry, 0 to 11, since Unity's integer Random.Range excludes its maximum.
 */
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

	/// <summary>
	/// Writes one "name:value" line per field, each ending in a newline; nIndex is left out.
	/// </summary>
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
