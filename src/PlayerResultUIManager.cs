/*
 * Fills one player's row on the end-of-round result screen. Awake looks up the row's widgets by
 * fixed child paths and then picks digit fonts from objSP according to the panel's name. There are
 * two ways to fill the row. A caller can store a GamePlayer with SetPlayer and then call
 * UpdateUIStart, which animates score, gold, experience and points from the player's
 * GamePlayerInfo. Or a caller can pass network result fields to SetValues, which writes them into
 * the player's info and then shows them. Bonus percentages come from ResultUIManager.instance, and
 * results are also sent to ChattingUIManager (from UpdateUIStart only outside multiplayer games).
 */
using UnityEngine;

public class PlayerResultUIManager : MonoBehaviour
{
    private PlayerUIManager m_PlayerUIManager;
    private RemainCardManager m_RemainCardManager;

    private ImageFont m_Score;
    private ImageFont m_ScorePlus;
    private ImageFont m_ScoreMinus;
    private ImageFont m_Gold;
    private ImageFont m_Exp;
    private ImageFont m_Point;

    private UnityEngine.UI.Text m_GoldBouse;
    private UnityEngine.UI.Text m_ExpBouse;
    private UnityEngine.UI.Text m_PointBouse;

    /// <summary>
    /// The player whose result is shown; while it is null, UpdateUIStart does nothing.
    /// </summary>
    internal GamePlayer m_player;

    private ImageSelecter m_OutLine;
    private ImageSelecter m_Medal;
    
    /// <summary>
    /// Assigned from the inspector; SetImageFont looks up its children by name (SpriteFont_Card1,
    /// SpriteFont_Gold2 and so on), so each of those children must exist with a SpriteFont
    /// component.
    /// </summary>
    public GameObject objSP;
    
    void Awake()
    {
        // Every lookup uses exact child names under Layout, so renaming any of these objects in
        // the prefab makes Awake fail with a null reference.
        m_PlayerUIManager = transform.FindChild("Layout").FindChild("Panel_Player").GetComponent<PlayerUIManager>();
        m_RemainCardManager = transform.FindChild("Layout").FindChild("Panel_Remaincard").GetComponent<RemainCardManager>();

        m_Score = transform.FindChild("Layout").FindChild("Panel_Score").GetComponent<ImageFont>();
        m_ScorePlus = transform.FindChild("Layout").FindChild("Panel_Score2").FindChild("Panel_ScorePlus").GetComponent<ImageFont>();
        m_ScoreMinus = transform.FindChild("Layout").FindChild("Panel_Score2").FindChild("Panel_ScoreMinus").GetComponent<ImageFont>();
        m_Gold = transform.FindChild("Layout").FindChild("Panel_Gold").FindChild("Panel_Gold").GetComponent<ImageFont>();
        m_Exp = transform.FindChild("Layout").FindChild("Panel_Exp").FindChild("Panel_Exp").GetComponent<ImageFont>();
        m_Point = transform.FindChild("Layout").FindChild("Panel_Point").FindChild("Panel_Point").GetComponent<ImageFont>();

        m_GoldBouse = transform.FindChild("Layout").FindChild("Panel_Gold").FindChild("Text_Bonus").GetComponent<UnityEngine.UI.Text>();
        m_ExpBouse = transform.FindChild("Layout").FindChild("Panel_Exp").FindChild("Text_Bonus").GetComponent<UnityEngine.UI.Text>();
        m_PointBouse = transform.FindChild("Layout").FindChild("Panel_Point").FindChild("Text_Bonus").GetComponent<UnityEngine.UI.Text>();

        m_OutLine = transform.FindChild("Image_OutLine").GetComponent<ImageSelecter>();
        m_Medal = transform.FindChild("Image_Medal").GetComponent<ImageSelecter>();

        // This must run after the ImageFont fields above are assigned, because it calls SetFont on
        // each of them.
        SetImageFont();
    }

    /// <summary>
    /// The panel named exactly Panel_Player1 gets the "1" sprite fonts and every other panel gets
    /// the "2" ones, so the choice follows the GameObject's name, not the player.
    /// </summary>
    private void SetImageFont()
    {
        if(gameObject.name.Equals("Panel_Player1"))
        {
            m_Score.SetFont(objSP.transform.FindChild("SpriteFont_Card1").GetComponent<SpriteFont>());
            m_ScorePlus.SetFont(objSP.transform.FindChild("SpriteFont_Card1").GetComponent<SpriteFont>());
            m_ScoreMinus.SetFont(objSP.transform.FindChild("SpriteFont_Card1").GetComponent<SpriteFont>());
            m_Gold.SetFont(objSP.transform.FindChild("SpriteFont_Gold1").GetComponent<SpriteFont>());
            m_Exp.SetFont(objSP.transform.FindChild("SpriteFont_Exp1").GetComponent<SpriteFont>());
            m_Point.SetFont(objSP.transform.FindChild("SpriteFont_Point1").GetComponent<SpriteFont>());
        }
        else
        {
            m_Score.SetFont(objSP.transform.FindChild("SpriteFont_Card2").GetComponent<SpriteFont>());
            m_ScorePlus.SetFont(objSP.transform.FindChild("SpriteFont_Card2").GetComponent<SpriteFont>());
            m_ScoreMinus.SetFont(objSP.transform.FindChild("SpriteFont_Card2").GetComponent<SpriteFont>());
            m_Gold.SetFont(objSP.transform.FindChild("SpriteFont_Gold2").GetComponent<SpriteFont>());
            m_Exp.SetFont(objSP.transform.FindChild("SpriteFont_Exp2").GetComponent<SpriteFont>());
            m_Point.SetFont(objSP.transform.FindChild("SpriteFont_Point2").GetComponent<SpriteFont>());
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// The score panel first shows m_PaiScore; RemainCardManager receives m_Score and overwrites it
    /// as its card animation steps, starting after its first short delay.
    /// </summary>
    public void UpdateUIStart()
    {
        if (m_player != null)
        {
            m_PlayerUIManager.SetResult(m_player.m_GamePlayerInfo);
            m_RemainCardManager.UpdateUIStart(m_player, m_Score);

            m_Score.SetValue(m_player.m_GamePlayerInfo.m_PaiScore);
            m_ScorePlus.SetValueAniStart(m_player.m_GamePlayerInfo.m_PlusScore, 1);
            m_ScoreMinus.SetValueAniStart(m_player.m_GamePlayerInfo.m_MinusScore, 1);
            m_Gold.SetValueAniStart(m_player.m_GamePlayerInfo.m_PlusMoney, 1);
            m_Point.SetValueAniStart(m_player.m_GamePlayerInfo.m_Point, 1);
            // Outline index 0 and the animated experience value are only for the local user; every
            // other player gets outline 1 and an experience value of 0.
            if (m_player.m_eType == GamePlayer.E_TYPE.USER || GD.g_GameType == E_GAME_TYPE.MULTY && m_player.m_eType == GamePlayer.E_TYPE.USER)
            {
                m_OutLine.SetImageIndex(0);
                m_Exp.SetValueAniStart(m_player.m_GamePlayerInfo.m_Exp, 1);
            }
            else
            {
                m_OutLine.SetImageIndex(1);
                m_Exp.SetValue(0);
            }
            
            // m_Rank is 0-based and is used directly as the medal sprite index; ResetValue puts
            // the medal back to index 3.
            m_Medal.SetImageIndex(m_player.m_GamePlayerInfo.m_Rank);

            // Only the local user's row shows bonus labels, and a bonus applies only when its type
            // field equals 1. In multiplayer games only the label text is set and the amounts stay
            // as received; otherwise the animation target is also recomputed from the bonus
            // percentage.
            if (m_player.m_eType == GamePlayer.E_TYPE.USER)
            {
                if (GD.g_GameType == E_GAME_TYPE.MULTY)
                {
                    if(ResultUIManager.instance.m_nBonusType1 == 1) // 골드보너스
                    {
                        m_GoldBouse.text = string.Format(MyLocalize.Get("보너스"), ResultUIManager.instance.m_nBonusAbility1);
                    }
                    if(ResultUIManager.instance.m_nBonusType2 == 1) // 경험치보너스
                    {
                        m_ExpBouse.text = string.Format(MyLocalize.Get("보너스"), ResultUIManager.instance.m_nBonusAbility2);
                    }
                    if(ResultUIManager.instance.m_nBonusType3 == 1) // 마일리지보너스
                    {
                        m_PointBouse.text = string.Format(MyLocalize.Get("보너스"), ResultUIManager.instance.m_nBonusAbility3);
                    }
                }
                else
                {
                    if(ResultUIManager.instance.m_nBonusType1 == 1) // 골드보너스
                    {
                        m_GoldBouse.text = string.Format(MyLocalize.Get("보너스"), ResultUIManager.instance.m_nBonusAbility1);
                        // The animation target is the base plus the bonus: a gain of 200 with an
                        // ability of 10 shows 220.
                        int rGold = (int)(m_player.m_GamePlayerInfo.m_PlusMoney + m_player.m_GamePlayerInfo.m_PlusMoney * ResultUIManager.instance.m_nBonusAbility1 / 100);
                        m_Gold.SetValueAniStart(rGold, 1);
                    }
                    if(ResultUIManager.instance.m_nBonusType2 == 1) // 경험치보너스
                    {
                        m_ExpBouse.text = string.Format(MyLocalize.Get("보너스"), ResultUIManager.instance.m_nBonusAbility2);
                        // Same base-plus-percentage rule as gold: an m_Exp of 50 with an ability
                        // of 20 animates to 50 + 1000/100 = 60, and any fractional part is
                        // dropped.
                        int rExp = (int)(m_player.m_GamePlayerInfo.m_Exp + m_player.m_GamePlayerInfo.m_Exp * ResultUIManager.instance.m_nBonusAbility2 / 100);
                        m_Exp.SetValueAniStart(rExp, 1);
                    }
                    if(ResultUIManager.instance.m_nBonusType3 == 1) // 마일리지보너스
                    {
                        m_PointBouse.text = string.Format(MyLocalize.Get("보너스"), ResultUIManager.instance.m_nBonusAbility3);
                        int rPoint = (int)(m_player.m_GamePlayerInfo.m_Point + m_player.m_GamePlayerInfo.m_Point * ResultUIManager.instance.m_nBonusAbility3 / 100);
                        m_Point.SetValueAniStart(rPoint, 1);
                    }
                }
            }

            // The chat entry reads the gold font's m_TrueValue after the bonus branch above, which
            // may have replaced the gold target.
            if (GD.g_GameType != E_GAME_TYPE.MULTY)
            {
                ChattingUIManager.instance.AddResult(m_player.m_GamePlayerInfo.m_strName, m_player.m_GamePlayerInfo.m_Sex, m_Gold.m_TrueValue);
            }
        }
    }

    internal void SetPlayer(GamePlayer player)
    {
        m_player = player;
    }

    /// <summary>
    /// Clears every displayed value and bonus label and hides the remaining cards; m_player and the
    /// player panel are left unchanged.
    /// </summary>
    internal void ResetValue()
    {
        m_RemainCardManager.Reset();

        m_Score.SetValue(0);
        m_ScorePlus.SetValue(0);
        m_ScoreMinus.SetValue(0);
        m_Gold.SetValue(0);
        m_Point.SetValue(0);
        m_OutLine.SetImageIndex(1);
        m_Exp.SetValue(0);
        m_Medal.SetImageIndex(3);

        m_GoldBouse.text = string.Empty;
        m_ExpBouse.text = string.Empty;
        m_PointBouse.text = string.Empty;
    }

    /// <summary>
    /// Full clear: drops the player reference, blanks the values, and returns the player panel to
    /// its waiting layout.
    /// </summary>
    internal void Reset()
    {
        SetPlayer(null);
        ResetValue();
        m_PlayerUIManager.Reset();
        m_RemainCardManager.Reset();
    }

    /// <summary>
    /// Applies one result received as separate fields. nGameIndex selects the player from
    /// GameDealer.instance.PlayerList and must be a valid index into it; nWinType is converted to
    /// m_Rank further down.
    /// </summary>
    internal void SetValues(string strID, byte nGameIndex, byte nWinType, long nChangeMoney, long nGameMoney, int nChangeRankingScore, short nTotalRestCardCount, byte nSpecialCardCount, long nChangeExp, short nLevel, byte[] nCardIndex)
    {
        GamePlayer p = GameDealer.instance.PlayerList[nGameIndex];

        SetPlayer(p);
        p.Set(nGameMoney, nLevel);

        // SetResult reads the player's info before the assignments below, so the panel's name text
        // comes from the info as it stood before this call.
        m_PlayerUIManager.SetResult(m_player.m_GamePlayerInfo);
        m_RemainCardManager.SetNet(nCardIndex);

        p.m_GamePlayerInfo.m_Money = nGameMoney; // 변경된 Money
        p.m_GamePlayerInfo.m_PlusMoney = (int)nChangeMoney; // 변경된 Money
        p.m_GamePlayerInfo.m_Point = nChangeRankingScore; // 변경된 Point
        p.m_GamePlayerInfo.m_PaiScore = nTotalRestCardCount; // RestCard Count
        // m_PaiCount comes from the card array's length, while m_PaiScore is the count sent by the
        // server; RemainCardManager.PlayAni uses m_PaiCount and m_TwoCount to decide how many
        // cards to reveal.
        p.m_GamePlayerInfo.m_PaiCount = nCardIndex.Length; // RestCard Count
        p.m_GamePlayerInfo.m_TwoCount = nSpecialCardCount; // Special Card Count
        // The plus, minus and total scores are zeroed because this message carries none of them.
        p.m_GamePlayerInfo.m_MinusScore = 0;
        p.m_GamePlayerInfo.m_PlusScore = 0;
        p.m_GamePlayerInfo.m_TotalScore = 0;
        p.m_GamePlayerInfo.m_strName = strID;
        p.m_GamePlayerInfo.m_Exp = (int)nChangeExp;
        p.m_GamePlayerInfo.m_Level = nLevel;
        // nWinType is 1-based here; m_Rank, and the medal below as in UpdateUIStart, are 0-based.
        p.m_GamePlayerInfo.m_Rank = nWinType-1;

        // Unlike UpdateUIStart, in a multiplayer game every player, not only the local user, gets
        // outline 0 and an animated experience value here.
        if (GameDealer.instance.PlayerList[nGameIndex].m_eType == GamePlayer.E_TYPE.USER || GD.g_GameType == E_GAME_TYPE.MULTY)
        {
            m_OutLine.SetImageIndex(0);
            m_Exp.SetValueAniStart(m_player.m_GamePlayerInfo.m_Exp, 1);
        }
        else
        {
            m_OutLine.SetImageIndex(1);
            m_Exp.SetValue(0);
        }

        m_Medal.SetImageIndex(p.m_GamePlayerInfo.m_Rank);

        // tag here is the GameObject's Unity tag, which is used as the log tag.
        GD.LOG(tag, p.m_GamePlayerInfo.InfoString());

        GD.LOG(tag, gameObject.name);

        // The chat entry uses the received m_PlusMoney as is, with no bonus applied.
        ChattingUIManager.instance.AddResult(p.m_GamePlayerInfo.m_strName, p.m_GamePlayerInfo.m_Sex, p.m_GamePlayerInfo.m_PlusMoney);
    }
}
