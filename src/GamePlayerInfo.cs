/*
 * Bundles one player's profile and score values as public fields that outside code sets and reads,
 * plus a link to its GamePlayer for reading the player's type; InfoString prints most fields as
 * newline-separated name:value pairs.
 */
using UnityEngine;

public class GamePlayerInfo
{
    public int m_Number;
    public Texture2D m_Photo;
    public string m_strName;
    public long m_Money;
    public int m_Level;
    public int m_Sex;
    public int m_PaiCount;
    public int m_TwoCount;
    public int m_PaiScore;
    public int m_PlusScore;
    public int m_MinusScore;
    public int m_TotalScore;
    public int m_PlusMoney;
    public int m_Exp;
    public int m_Point;
    public int m_Rank;
    public string m_strCharImg;
    public int m_nItemClass;
    public string m_strPhotoUrl;

    /// <summary>
    /// Four E_MUNI slots allocated with the object, each starting at the enum's default value.
    /// </summary>
    public E_MUNI[] m_Two = new E_MUNI[4];

    GamePlayer gamePlayer;

    /// <summary>
    /// GetPlayerType dereferences this reference, so passing null fails there, not here.
    /// </summary>
    public GamePlayerInfo(GamePlayer gamePlayer)
    {
        this.gamePlayer = gamePlayer;
    }

    internal string InfoString()
    {
        return "m_strName:" + m_strName +
                "\nm_Money:" + m_Money +
                "\nm_Level:" + m_Level +
                "\nm_Sex:" + m_Sex +
                "\nm_PaiCount:" + m_PaiCount +
                "\nm_TwoCount:" + m_TwoCount +
                "\nm_PlusScore:" + m_PlusScore +
                "\nm_MinusScore:" + m_MinusScore +
                "\nm_TotalScore:" + m_TotalScore +
                "\nm_PlusMoney:" + m_PlusMoney +
                "\nm_Exp:" + m_Exp +
                "\nm_Point:" + m_Point +
                "\nm_Rank:" + m_Rank +
                "\nm_strCharImg:" + m_strCharImg +
                "\nm_nItemClass:" + m_nItemClass +
                "\nm_strPhotoUrl:" + m_strPhotoUrl + "\n";
    }

    /// <summary>
    /// Reads m_eType from the GamePlayer on each call, so later changes to it show here.
    /// </summary>
    internal GamePlayer.E_TYPE GetPlayerType()
    {
        return gamePlayer.m_eType;
    }
}
