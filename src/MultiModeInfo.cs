/// <summary>
/// Static multiplayer record counters, which Reset zeroes and GetInfoString prints as name:value
/// lines.
/// </summary>
public class MultiModeInfo
{
	public static int nGameCount;

	public static int nWinCount;

	public static int nWinningCount;

	public static int nRankingScore;

	public static int nRanking;

	public MultiModeInfo()
	{
	}

	public static void Reset()
	{
		MultiModeInfo.nGameCount = 0;
		MultiModeInfo.nWinCount = 0;
		MultiModeInfo.nWinningCount = 0;
		MultiModeInfo.nRankingScore = 0;
		MultiModeInfo.nRanking = 0;
	}

	/// <summary>
	/// Fields appear in declaration order, each on its own line, and the text ends with a newline.
	/// </summary>
	public static string GetInfoString()
	{
		return string.Concat(new object[]
		{
			"nGameCount:",
			MultiModeInfo.nGameCount,
			"\nnWinCount:",
			MultiModeInfo.nWinCount,
			"\nnWinningCount:",
			MultiModeInfo.nWinningCount,
			"\nnRankingScore:",
			MultiModeInfo.nRankingScore,
			"\nnRanking:",
			MultiModeInfo.nRanking,
			"\n"
		});
	}
}
