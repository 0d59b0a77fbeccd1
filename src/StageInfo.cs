/*
 * Describes one stage with its numbers and two option lists, built from strings by matching them
 * against enum names.
 */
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
	/// m_nLevel is not set here and stays 0.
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
			// Each string is compared, exactly and case-sensitively, with the enum names from D up
			// to MAX. The first match is added, unmatched strings are skipped, and repeated
			// strings give repeated entries.
			for (POSITIVE_OPTION option = POSITIVE_OPTION.D; option < POSITIVE_OPTION.MAX; option++)
			{
				if (strPositives[i].Equals(option.ToString()))
				{
					this.m_Positives.Add(option);
					break;
				}
			}
		}
		for (int j = 0; j < strNegatives.Length; j++)
		{
			for (NEGATIVE_OPTION option = NEGATIVE_OPTION.N2; option < NEGATIVE_OPTION.MAX; option++)
			{
				if (strNegatives[j].Equals(option.ToString()))
				{
					this.m_Negatives.Add(option);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Leaves every number at 0 and creates both lists empty, so neither list is null.
	/// </summary>
	public StageInfo()
	{
		this.m_Positives = new List<POSITIVE_OPTION>();
		this.m_Negatives = new List<NEGATIVE_OPTION>();
	}

	internal string GetInfoString()
	{
		// Only the stage number, betting price and level are printed; the money fields and option
		// lists are left out.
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
