using System;
using System.Collections.Generic;

public class StageInfo
{
	public int m_nStageNumber;

	public int m_nBatiingPrice;

	public int m_nMoney;

	public int m_nMoney2;

	public int m_nLevel;

	public List<POSITIVE_OPTION> m_Positives;

	public List<NEGATIVE_OPTION> m_Negatives;

	/// <summary>
	/// Null arrays throw. Names are matched case-sensitively against the enum names, and a name
	/// that matches nothing is skipped. A name listed twice is added twice.
	/// </summary>
	public StageInfo(int nStageNumber, int nBatiingPrice, int nMoney, int nMoney2, string[] strPositives, string[] strNegatives)
	{
		this.m_nStageNumber = nStageNumber;
		this.m_nBatiingPrice = nBatiingPrice;
		this.m_nMoney = nMoney;
		this.m_nMoney2 = nMoney2;
		this.m_Positives = new List<POSITIVE_OPTION>();
		this.m_Negatives = new List<NEGATIVE_OPTION>();
		for (int i = 0; i < strPositives.Length; i++)
		{
			// Tries each value from D up to, but not including, MAX. The first value whose name
			// equals the string is added.
			for (POSITIVE_OPTION positive_OPTION = POSITIVE_OPTION.D; positive_OPTION < POSITIVE_OPTION.MAX; positive_OPTION++)
			{
				if (strPositives[i].Equals(positive_OPTION.ToString()))
				{
					this.m_Positives.Add(positive_OPTION);
					break;
				}
			}
		}
		for (int j = 0; j < strNegatives.Length; j++)
		{
			for (NEGATIVE_OPTION negative_OPTION = NEGATIVE_OPTION.N2; negative_OPTION < NEGATIVE_OPTION.MAX; negative_OPTION++)
			{
				if (strNegatives[j].Equals(negative_OPTION.ToString()))
				{
					this.m_Negatives.Add(negative_OPTION);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Leaves the numbers at zero but creates both lists, so they are never null. Neither
	/// constructor sets m_nLevel.
	/// </summary>
	public StageInfo()
	{
		this.m_Positives = new List<POSITIVE_OPTION>();
		this.m_Negatives = new List<NEGATIVE_OPTION>();
	}

	internal string GetInfoString()
	{
		return string.Concat(new object[]
		{
			"m_nStageNumber = ",
			this.m_nStageNumber,
			"  :  m_nBatiingPrice= ",
			this.m_nBatiingPrice,
			"  :  m_nLevel= ",
			this.m_nLevel
		});
	}
}
