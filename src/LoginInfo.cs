/*
 * Keeps the signed-in player's data in static fields shared across the app. Tile and Table fall
 * back to WHITE and GREEN while unset, and push each assigned value into GD's theme fields.
 * GameMoney logs every change. Reset clears most fields, and GetInfoString dumps them as
 * name:value lines.
 */
using UnityEngine;

public class LoginInfo
{
	private const string TAG = "LoginInfo";

	public static string sID;

	public static string sNick;

	public static long nSeq;

	public static short nKind;

	public static short nSex;

	public static short nFreeGoldCharge;

	public static long nCharIdx;

	public static string sCharImg;

	public static int nItemClass;

	private static long nTile;

	private static long nGameMoney;

	public static long nCash;

	public static long nExpPoint;

	public static long nExpMax;

	public static short nLevel;

	public static string sWeb;

	public static byte nIDType;

	public static int nWinningCount;

	public static int nBackupWinningCount;

	private static long nBoard;

	public LoginInfo()
	{
	}

	/// <summary>
	/// A stored 0 reads back as WHITE, but assigning 0 still sets GD.g_eTileThema to the enum's 0
	/// value.
	/// </summary>
	public static long Tile
	{
		get
		{
			if (LoginInfo.nTile == 0L)
			{
				return (long)E_TILE_TYPE.WHITE;
			}
			return LoginInfo.nTile;
		}
		set
		{
			GD.g_eTileThema = (E_TILE_TYPE)value;
			LoginInfo.nTile = value;
			GD.LOG(TAG, "Set E_TILE_TYPE :" + GD.g_eTileThema);
		}
	}

	public static long GameMoney
	{
		get
		{
			return LoginInfo.nGameMoney;
		}
		set
		{
			GD.LOG(TAG, "Set nGameMoney :" + value);
			LoginInfo.nGameMoney = value;
		}
	}

	/// <summary>
	/// Backed by nBoard; a stored 0 reads back as GREEN while assignment writes the cast value into
	/// GD.g_eTableThema.
	/// </summary>
	public static long Table
	{
		get
		{
			if (LoginInfo.nBoard == 0L)
			{
				return (long)E_TABLE_TYPE.GREEN;
			}
			return LoginInfo.nBoard;
		}
		set
		{
			GD.g_eTableThema = (E_TABLE_TYPE)value;
			LoginInfo.nBoard = value;
			GD.LOG(TAG, "Set E_TABLE_TYPE :" + GD.g_eTableThema);
		}
	}

	/// <summary>
	/// Leaves nCharIdx, sCharImg, nItemClass, nExpMax, nTile and nBoard unchanged. It clears
	/// nGameMoney through the field, so no log line is written.
	/// </summary>
	public static void Reset()
	{
		LoginInfo.sID = string.Empty;
		LoginInfo.sNick = string.Empty;
		LoginInfo.nSeq = 0L;
		LoginInfo.nKind = 0;
		LoginInfo.nSex = 0;
		LoginInfo.nFreeGoldCharge = 0;
		LoginInfo.nGameMoney = 0L;
		LoginInfo.nCash = 0L;
		LoginInfo.nExpPoint = 0L;
		LoginInfo.nLevel = 0;
		LoginInfo.sWeb = string.Empty;
		LoginInfo.nIDType = 0;
		LoginInfo.nWinningCount = 0;
		LoginInfo.nBackupWinningCount = 0;
	}

	/// <summary>
	/// Tile goes through its property, so an unset tile prints WHITE's numeric value, while nBoard
	/// prints its raw field, which is 0 when unset. nLevel is labelled nRating.
	/// </summary>
	public static string GetInfoString()
	{
		return string.Concat(new object[]
		{
			"sID:",
			LoginInfo.sID,
			"\nsNick:",
			LoginInfo.sNick,
			"\nnSeq:",
			LoginInfo.nSeq,
			"\nnKind:",
			LoginInfo.nKind,
			"\nnSex:",
			LoginInfo.nSex,
			"\nnFreeGoldCharge:",
			LoginInfo.nFreeGoldCharge,
			"\nnCharIdx:",
			LoginInfo.nCharIdx,
			"\nsCharImg:",
			LoginInfo.sCharImg,
			"\nnItemClass:",
			LoginInfo.nItemClass,
			"\nTile:",
			LoginInfo.Tile,
			"\nnGameMoney:",
			LoginInfo.nGameMoney,
			"\nnCash:",
			LoginInfo.nCash,
			"\nnExpPoint:",
			LoginInfo.nExpPoint,
			"\nnRating:",
			LoginInfo.nLevel,
			"\nsWeb:",
			LoginInfo.sWeb,
			"\nnIDType:",
			LoginInfo.nIDType,
			"\nnWinningCount:",
			LoginInfo.nWinningCount,
			"\nnBackupWinningCount:",
			LoginInfo.nBackupWinningCount,
			"\nnBoard:",
			LoginInfo.nBoard,
			"\n"
		});
	}
}
