/// <summary>
/// Per-player record holding identity, money, level, status flags and up to 13 card indexes. ReSet
/// clears most of it for reuse, and GetInfoString dumps it, including the first nCardCount cards.
/// </summary>
public class UserInfo
{
	public string strID;

	public string strNickName;

	public long nMoney;

	public byte nGameIndex;

	public short nLevel;

	public short nSex;

	public string strPhotoUrl;

	public long nPlayStartTime;

	public bool bIsJoiner;

	public bool bIsReserveQuit;

	public bool bIsOpenedCard;

	public string strCharImg;

	public int nItemClass;

	public byte nCardCount;

	/// <summary>
	/// Fixed at 13 entries; GetInfoString reads only the first nCardCount of them.
	/// </summary>
	public byte[] nCardIndex = new byte[13];

	public UserInfo()
	{
	}

	/// <summary>
	/// Leaves strCharImg, nItemClass and the contents of nCardIndex untouched. Setting nCardCount
	/// to 0 keeps the old cards out of GetInfoString, and nGameIndex is set to 99 rather than 0.
	/// </summary>
	public void ReSet()
	{
		this.strID = string.Empty;
		this.strNickName = string.Empty;
		this.nMoney = 0L;
		this.nGameIndex = 99;
		this.nPlayStartTime = 0L;
		this.bIsJoiner = false;
		this.bIsReserveQuit = false;
		this.bIsOpenedCard = false;
		this.nCardCount = 0;
		this.nSex = 0;
		this.nLevel = 0;
		this.strPhotoUrl = string.Empty;
	}

	public string GetInfoString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append("strID:" + this.strID + "\n");
		stringBuilder.Append("strNickName:" + this.strNickName + "\n");
		stringBuilder.Append("nMoney:" + this.nMoney + "\n");
		stringBuilder.Append("nGameIndex:" + this.nGameIndex + "\n");
		stringBuilder.Append("nPlayStartTime:" + this.nPlayStartTime + "\n");
		stringBuilder.Append("bIsJoiner:" + this.bIsJoiner + "\n");
		stringBuilder.Append("bIsReserveQuit:" + this.bIsReserveQuit + "\n");
		stringBuilder.Append("bIsOpenedCard:" + this.bIsOpenedCard + "\n");
		stringBuilder.Append("nCardCount:" + this.nCardCount + "\n");
		// nCardCount must not exceed 13, the array's length, or this loop throws
		// IndexOutOfRangeException.
		for (int i = 0; i < this.nCardCount; i++)
		{
			stringBuilder.Append("nCardIndex:" + this.nCardIndex[i] + "\n");
		}
		stringBuilder.Append("Sex:" + this.nSex + "\n");
		stringBuilder.Append("Level:" + this.nLevel + "\n");
		stringBuilder.Append("strPhotoUrl:" + this.strPhotoUrl + "\n");
		return stringBuilder.ToString();
	}
}
