/// <summary>
/// Holds a flat set of public fields for one character entry, with levels, experience, three
/// ability slots and their growth values, and renders them all as text.
/// </summary>
public class CharacterInfo
{
	/// <summary>
	/// Stored as a long, while nCharIdx is an int.
	/// </summary>
	public long nItemIdx;

	public int nCharIdx;

	public string strItemName;

	public int nItemClass;

	public int nLv;

	public int nMaxClass;

	public int nExp;

	public int nExpMax;

	public string strAName1;

	public string strAName2;

	public string strAName3;

	public long nAbility1;

	public long nAbility2;

	public long nAbility3;

	public long nGrow1;

	public long nGrow2;

	public long nGrow3;

	public string strIconName;

	public int nGrow1Step;

	public int nGrow2Step;

	public int nGrow3Step;

	public int nAbilityType1;

	public int nAbilityType2;

	public int nAbilityType3;

	public CharacterInfo()
	{
	}

	/// <summary>
	/// Appends one name:value line per field, in declaration order, each ending in a newline. Null
	/// strings print as an empty value, and numbers use the default ToString formatting.
	/// </summary>
	public string GetInfoString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append("nItemIdx:" + this.nItemIdx + "\n");
		stringBuilder.Append("nCharIdx:" + this.nCharIdx + "\n");
		stringBuilder.Append("strItemName:" + this.strItemName + "\n");
		stringBuilder.Append("nItemClass:" + this.nItemClass + "\n");
		stringBuilder.Append("nLv:" + this.nLv + "\n");
		stringBuilder.Append("nMaxClass:" + this.nMaxClass + "\n");
		stringBuilder.Append("nExp:" + this.nExp + "\n");
		stringBuilder.Append("nExpMax:" + this.nExpMax + "\n");
		stringBuilder.Append("strAName1:" + this.strAName1 + "\n");
		stringBuilder.Append("strAName2:" + this.strAName2 + "\n");
		stringBuilder.Append("strAName3:" + this.strAName3 + "\n");
		// The three ability slots appear as names 1 to 3, then values 1 to 3, then growth 1 to 3,
		// rather than grouped per slot.
		stringBuilder.Append("nAbility1:" + this.nAbility1 + "\n");
		stringBuilder.Append("nAbility2:" + this.nAbility2 + "\n");
		stringBuilder.Append("nAbility3:" + this.nAbility3 + "\n");
		stringBuilder.Append("nGrow1:" + this.nGrow1 + "\n");
		stringBuilder.Append("nGrow2:" + this.nGrow2 + "\n");
		stringBuilder.Append("nGrow3:" + this.nGrow3 + "\n");
		stringBuilder.Append("strIconName:" + this.strIconName + "\n");
		stringBuilder.Append("nGrow1Step:" + this.nGrow1Step + "\n");
		stringBuilder.Append("nGrow2Step:" + this.nGrow2Step + "\n");
		stringBuilder.Append("nGrow3Step:" + this.nGrow3Step + "\n");
		stringBuilder.Append("nAbilityType1:" + this.nAbilityType1 + "\n");
		stringBuilder.Append("nAbilityType2:" + this.nAbilityType2 + "\n");
		stringBuilder.Append("nAbilityType3:" + this.nAbilityType3 + "\n");
		return stringBuilder.ToString();
	}
}
