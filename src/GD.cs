/*
 * Holds the constants and process-wide static state that the rest of the game reads and writes:
 * login identity, game mode, room lists, a four-slot user table, themes and lazily cached default
 * character sprites. The helpers read that shared state. GetSerial joins the login fields with the
 * device ID, and CheckVer compares AppVersion against the server's version string. SetVersion can
 * replace AppVersion, and so can any direct assignment, since the field is public. Call SetVersion
 * before CheckVer if the check should use the parsed version.
 */
using UnityEngine;
using System.Collections.Generic;

// Const Variable
class GD {
    /// <summary>
    /// These flags are compile-time constants, so changing one needs a rebuild, and code that
    /// branches on them sees a fixed value.
    /// </summary>
    public const bool DEBUG_MODE = false;
    public const string g_DebugIp = "192.168.0.7";
    public const bool FAST_MODE = false;
    public const bool TEST_LOG = false;
    public const bool TEST_MODE = false;
    public const int g_LangTest = 0; //ko:0, en:1, ja:2
    public const bool BOT_MODE = false;

	public const int   DF_PACKET_ENCRYPT_VARIABLE	= 93285745;

	public const int   DF_DEFAULT_BUFFER_SIZE   	= 32767;
	/// <summary>
	/// sizeof(int) is a compile-time constant of 4, so the packet header is four bytes.
	/// </summary>
	public const int   DF_PACKET_HEADER_SIZE	 	= sizeof(int);
	public const int   DF_MAX_STRING_SIZE			= 20*1024;		// 기존에 무제한이었으나 NET에서 받지 못해서 --> 16*1024 --> 20*1024로 변경 
	/// <summary>
	/// The user table and the single-mode Exp table below both have exactly four entries, matching
	/// this count.
	/// </summary>
	public const byte  DF_MAX_USER_COUNT			= 4;
	
	public const byte DF_GAMETYPE_MAX				 = 4; // 1인, SSS(3신 스피드), SSS(3신), JJJJJJ(G6A), 접속 끊어지는 경우 Version 정보  + GAMETYPE_MAX + E_MsgTwoDim 까지 해서 보낼 패킷을 구해서 보내자.
	

	public const string g_GameCode = "LEXIO";
	public const string appDataUrl = "http://zenravan.example/lexio/LexioGateX1.asp"; // 구버전
	public const string g_SingleStageInfoUrl = "http://www.zenravan.example/lexio/xsetAI.asp";   // 싱글 스테이지 정보
	public const string g_AIPlayersUrl = "http://www.zenravan.example/lexio/AIName.asp";  // AI 플레이어 데이터 (default)
	public const string g_AIPlayersUrl_en = "http://www.zenravan.example/lexio/AIName_en.asp";  // AI 플레이어 데이터(영어)
	public const string g_AIPlayersUrl_zh = "http://www.zenravan.example/lexio/AIName_zh.asp";  // AI 플레이어 데이터(중국어)
	public const string g_AIPlayersUrl_ja = "http://www.zenravan.example/lexio/AIName_ja.asp";  // AI 플레이어 데이터(일어)
	public const string g_RankingInfoUrl = "http://www.zenravan.example/lexio/rankreward.xml"; 
	public const string g_BannerDataUrl = "http://www.zenravan.example/lexio/lobbybanner_KO.asp"; // 로비배너 (국어)
	public const string g_BannerDataUrl_EN = "http://www.zenravan.example/lexio/lobbybanner_EN.asp"; // 로비배너 (영어)
	public const string g_BannerDataUrl_ZH = "http://www.zenravan.example/lexio/lobbybanner_ZH.asp"; // 로비배너 (중국어)
	public const string AppLink = "market://details?id=com.TelraRen.Lexio"; // 마켓
	public const short UNIQUE_MSG_ID = 30591;
	public const int g_MaxChallengeLevel = 51;
	/// <summary>
	/// These three lists have no initializer, so they stay null until assigned, and readers must
	/// check before use.
	/// </summary>
	public static List<StageInfo> g_StageInfo;
	public static List<AIInfo> g_AIInfo;
	public static List<string> g_RankingInfo;


    public static int[] g_GettingExp = { 5, 3, 2, 1 }; // 싱글모드에서 등수에 따른 Exp						
    public static E_LOGIN_TYPE g_eLoginType = E_LOGIN_TYPE.GUEST;
    public static string       g_LoginID = string.Empty;		
    public static string       g_LoginEmail = string.Empty;	
    public static string       g_PhotoUrl = string.Empty;	
	public static Texture2D    g_PhotoTexture = null;
	public static E_GAME_TYPE   g_GameType = E_GAME_TYPE.NO_PLAY;					// 게임 모드			
	public static int 		    g_ChallengeLevel = 0;								// 챌린지 모드 레벨				
	public static E_VIEW_STATE  g_CurrentView = E_VIEW_STATE.LOBBY;					// 현재 게임 상태
	
	/// <summary>
	/// Each room list starts empty rather than null, so callers can add to it or iterate it
	/// straight away.
	/// </summary>
	public static List<RoomInfo> g_RoomList0 = new List<RoomInfo>();
	public static List<RoomInfo> g_RoomList1 = new List<RoomInfo>();
	public static List<RoomInfo> g_RoomList2 = new List<RoomInfo>();
	public static List<RoomInfo> g_RoomList3 = new List<RoomInfo>();	
	public static List<RoomInfo> g_RoomList4 = new List<RoomInfo>();	
	public static List<RoomInfo> g_RoomList5 = new List<RoomInfo>();	
	public static List<RoomInfo> g_RoomList6 = new List<RoomInfo>();	
	private static UserInfo UserInfo1 = new UserInfo(); 
	private static UserInfo UserInfo2 = new UserInfo();
	private static UserInfo UserInfo3 = new UserInfo();
	private static UserInfo UserInfo4 = new UserInfo();
	/// <summary>
	/// Static field initializers run in textual order, so UserInfo1 to UserInfo4 already exist
	/// here; moving this line above them would fill the array with nulls.
	/// </summary>
	public static UserInfo[] g_UserInfos = { UserInfo1, UserInfo2, UserInfo3, UserInfo4};
	public static E_TILE_TYPE g_eTileThema  = E_TILE_TYPE.WHITE;
	public static E_TABLE_TYPE g_eTableThema = E_TABLE_TYPE.GREEN;
	public static string strNationCode = string.Empty;

	public static void LOG (string tag, string msg) {
    }

    public static void E_LOG(string tag, string msg) {
        Debug.LogError("ERROR!! : " + tag + " : " + msg);
    }

    // for debug
    public static string temptext { get; set; }

    public static bool IsTestMode()
    {
        // Reads the flag from the TestSetting singleton, not GD.TEST_MODE, and returns false when
        // no instance exists.
        if(TestSetting.instance != null)
        {
            return TestSetting.instance.TEST_MODE;
        }
        return false;
    }

    public static string GetDeviceID ()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static int AppVersion = 102;
	
	internal static string GetSerial() {
		// Builds four '|'-separated fields; with no email, the login ID fills both of the first
		// two fields. A null g_LoginEmail would throw NullReferenceException on Equals.
		if(GD.g_LoginEmail.Equals(string.Empty))
			return GD.g_LoginID + "|" + GD.g_LoginID + "|" + GD.GetDeviceID() + "|01012345678";
		else
			return GD.g_LoginEmail + "|" + GD.g_LoginID + "|" + GD.GetDeviceID() + "|01012345678";
	}

	internal static void UserInfoReset() {
		// Resets the shared UserInfo objects in place, so any reference held to an entry sees the
		// cleared state.
		foreach(UserInfo temp in g_UserInfos) {
			temp.ReSet();
		}
	}

	public static string GetLang() {
		string sLanguage = "";

		// Any language not listed falls back to "EN". ChineseSimplified and ChineseTraditional,
		// which are separate enum values, count as Chinese.
		switch (UnityEngine.Application.systemLanguage) {
			case SystemLanguage.Korean:
				sLanguage = "KR";
				break;
			case SystemLanguage.Japanese:
				sLanguage = "JA";
				break;
			case SystemLanguage.English:
				sLanguage = "EN";
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				sLanguage = "ZH";
				break;
			default:
				sLanguage = "EN";
				break;
		}

		return sLanguage;
	}

	internal static string GetNation() {
		return strNationCode;
	}

	public static int GetVer()
	{
		return AppVersion;
	}

	internal static string ToCommaString(long p)
	{
		// The "#,###" format renders 0 as an empty string, hence this case; 1234567 gives
		// "1,234,567" and -1234 gives "-1,234", using the current culture's group separator.
		if (p == 0)
			return "0";

		return string.Format("{0:#,###}",p);
	}
	
	/// <summary>
	/// When bSex is true, takes sprite index 1 of the basic_1 sheet, otherwise index 1 of basic_2.
	/// Each sprite is loaded once and cached in a static field. A sheet with fewer than two sprites
	/// throws IndexOutOfRangeException.
	/// </summary>
	internal static Sprite DefaultCaracterSprite(bool bSex) {
		Sprite m_SpriteDefaultlCharater = null;
		if (bSex) {
			if (GD.g_SpriteDefaultlCharaterM == null)
				GD.g_SpriteDefaultlCharaterM = Resources.LoadAll<Sprite>("Image/Character/basic_1")[1];
			m_SpriteDefaultlCharater = GD.g_SpriteDefaultlCharaterM;
		} else {
			if (GD.g_SpriteDefaultlCharaterF == null)
				GD.g_SpriteDefaultlCharaterF = Resources.LoadAll<Sprite>("Image/Character/basic_2")[1];
			m_SpriteDefaultlCharater = GD.g_SpriteDefaultlCharaterF;
		}
		return m_SpriteDefaultlCharater;
	}

	/// <summary>
	/// Same as DefaultCaracterSprite but uses sprite index 0 of each sheet, with its own two
	/// caches.
	/// </summary>
	internal static Sprite DefaultCaracterSprite2(bool bSex) {
		Sprite m_SpriteDefaultlCharater = null;
		if (bSex) {
			if (GD.g_SpriteDefaultlCharaterM2 == null)
				GD.g_SpriteDefaultlCharaterM2 = Resources.LoadAll<Sprite>("Image/Character/basic_1")[0];
			m_SpriteDefaultlCharater = GD.g_SpriteDefaultlCharaterM2;
		} else {
			if (GD.g_SpriteDefaultlCharaterF2 == null)
				GD.g_SpriteDefaultlCharaterF2 = Resources.LoadAll<Sprite>("Image/Character/basic_2")[0];
			m_SpriteDefaultlCharater = GD.g_SpriteDefaultlCharaterF2;
		}
		return m_SpriteDefaultlCharater;
	}



	/// <summary>
	/// Four separate caches, one per sheet and index pair, filled on first request.
	/// </summary>
	private static Sprite g_SpriteDefaultlCharaterM;
	private static Sprite g_SpriteDefaultlCharaterF;
	private static Sprite g_SpriteDefaultlCharaterM2;
	private static Sprite g_SpriteDefaultlCharaterF2;

    /// <summary>
    /// Uses the enum value's name as the localization key, so renaming an enum member changes the
    /// key looked up.
    /// </summary>
    public static string getStr(Jokbo.E_MADE_TYPE m_eMadeType)
    {
        return MyLocalize.Get(m_eMadeType.ToString());
    }

    public static string getStr(Jokbo.E_TYPE m_eType)
    {
        return MyLocalize.Get(m_eType.ToString());
    }

    internal static bool CheckVer() {
		// Throws FormatException for a non-numeric server version and ArgumentNullException when
		// it is null.
		int ServerVer = int.Parse(ServerInfo.sVersion);

		// Fails only when the app is older: AppVersion 102 against "103" gives false, while "102"
		// or "101" gives true.
		if (AppVersion < ServerVer)
			return false;
	    
		return true;
	}

	internal static void SetVersion(string version)
	{
		var tmpVersion = version.Split('.');
		// Major is multiplied by 100, minor by 10, and the patch is added, so "1.0.2" gives 100
		// + 0 + 2 = 102. Fewer than three parts throws IndexOutOfRangeException, and a non-numeric
		// part throws FormatException.
		AppVersion= int.Parse(tmpVersion[0])*100 + int.Parse(tmpVersion[1])*10 + int.Parse(tmpVersion[2]);
	}
}
