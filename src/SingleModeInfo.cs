/// <summary>
/// Static single-player record with a DestroyCount capped at 50, a Reset that zeroes every field,
/// and a text dump of all fields.
/// </summary>
public class SingleModeInfo
{
	public static int nGameCount;

	public static int nWinCount;

	public static int nWinningCount;

	public static short nTraining;

	private static short nDestroyCount;

	public static short nDestroyTotal;

	public static long nTotalGameMoney;

	public SingleModeInfo()
	{
	}

	public static short DestroyCount
	{
		get
		{
			return SingleModeInfo.nDestroyCount;
		}
		// Values above 50 are stored as 50, so assigning 73 reads back as 50. Negative values are
		// stored unchanged.
		set
		{
			if (value > 50)
			{
				SingleModeInfo.nDestroyCount = 50;
			}
			else
			{
				SingleModeInfo.nDestroyCount = value;
			}
		}
	}

	public static void Reset()
	{
		SingleModeInfo.nGameCount = 0;
		SingleModeInfo.nWinCount = 0;
		SingleModeInfo.nWinningCount = 0;
		SingleModeInfo.nTraining = 0;
		// Goes through the property, which stores 0 unchanged.
		SingleModeInfo.DestroyCount = 0;
		SingleModeInfo.nDestroyTotal = 0;
		SingleModeInfo.nTotalGameMoney = 0L;
	}

	public static string GetInfoString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append("nGameCount:" + SingleModeInfo.nGameCount + "\n");
		stringBuilder.Append("nWinCount:" + SingleModeInfo.nWinCount + "\n");
		stringBuilder.Append("nWinningCount:" + SingleModeInfo.nWinningCount + "\n");
		stringBuilder.Append("nTraining:" + SingleModeInfo.nTraining + "\n");
		// Labelled with the field name nDestroyCount, though the value is read through the
		// property.
		stringBuilder.Append("nDestroyCount:" + SingleModeInfo.DestroyCount + "\n");
		stringBuilder.Append("nDestroyTotal:" + SingleModeInfo.nDestroyTotal + "\n");
		stringBuilder.Append("nTotalGameMoney:" + SingleModeInfo.nTotalGameMoney + "\n");
		return stringBuilder.ToString();
	}
}
