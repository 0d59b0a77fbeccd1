/// <summary>
/// Static endpoints and web page settings for the master, game and chat servers. Reset empties
/// every field, and GetInfoString lists them all, one name:value line each.
/// </summary>
public class ServerInfo
{
	public static string MasterIP;

	/// <summary>
	/// Ports hold 0 after Reset and before any assignment.
	/// </summary>
	public static int MasterPort;

	public static string GameIP;

	public static int GamePort;

	public static string ChatIP;

	public static int ChatPort;

	public static string sVersion;

	public static string CommunityAddr;

	public static string CouponAddr;

	public static string RankAddr;

	public static string NoticeAddr;

	public static string MyInfoAddr;

	public static string SponsorAddr;

	public static string FreeMoneyAddr;

	public ServerInfo()
	{
	}

	/// <summary>
	/// After Reset the string fields hold empty strings, not null. Until the first Reset or
	/// assignment they are null, the default for static fields.
	/// </summary>
	public static void Reset()
	{
		ServerInfo.MasterIP = string.Empty;
		ServerInfo.MasterPort = 0;
		ServerInfo.GameIP = string.Empty;
		ServerInfo.GamePort = 0;
		ServerInfo.ChatIP = string.Empty;
		ServerInfo.ChatPort = 0;
		ServerInfo.sVersion = string.Empty;
		ServerInfo.CommunityAddr = string.Empty;
		ServerInfo.CouponAddr = string.Empty;
		ServerInfo.RankAddr = string.Empty;
		ServerInfo.NoticeAddr = string.Empty;
		ServerInfo.MyInfoAddr = string.Empty;
		ServerInfo.SponsorAddr = string.Empty;
		ServerInfo.FreeMoneyAddr = string.Empty;
	}

	/// <summary>
	/// Builds the text by repeated concatenation in field declaration order, returning the final
	/// concatenation directly instead of storing it.
	/// </summary>
	public static string GetInfoString()
	{
		string text = string.Empty;
		text = text + "MasterIP:" + ServerInfo.MasterIP + "\n";
		text = text + "MasterPort:" + ServerInfo.MasterPort + "\n";
		text = text + "GameIP:" + ServerInfo.GameIP + "\n";
		text = text + "GamePort:" + ServerInfo.GamePort + "\n";
		text = text + "ChatIP:" + ServerInfo.ChatIP + "\n";
		text = text + "ChatPort:" + ServerInfo.ChatPort + "\n";
		text = text + "sVersion:" + ServerInfo.sVersion + "\n";
		text = text + "CommunityAddr:" + ServerInfo.CommunityAddr + "\n";
		text = text + "CouponAddr:" + ServerInfo.CouponAddr + "\n";
		text = text + "RankAddr:" + ServerInfo.RankAddr + "\n";
		text = text + "NoticeAddr:" + ServerInfo.NoticeAddr + "\n";
		text = text + "MyInfoAddr:" + ServerInfo.MyInfoAddr + "\n";
		text = text + "SponsorAddr:" + ServerInfo.SponsorAddr + "\n";
		return text + "FreeMoneyAddr:" + ServerInfo.FreeMoneyAddr + "\n";
	}
}
