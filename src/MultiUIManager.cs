/*
 * Drives the multiplayer lobby panel. It shows the game, win, streak and rank figures from
 * MultiModeInfo along with a countdown to the weekly ranking reset. It checks money before the
 * make-room and quick-start buttons open MakeRoomUIManager, and it toggles the score board's
 * scroll position. Its references are looked up by child path once in Awake, so UpdateUI depends
 * on that hierarchy being in place.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiUIManager : MonoBehaviour
{
    private static MultiUIManager m_instance;
    public static MultiUIManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(MultiUIManager)) as MultiUIManager;
            }
            return m_instance;
        }
    }


    private Text m_TextRecord;
    private Text m_TextWinningCount;
    private Text m_TextRank;

    private Text Text_LimitTime;

    private ScrollRect m_ScrollRect;
	
    void Awake()
    {
        Init();
    }

    void Start()
    {
    }

    private void Init()
    {
        // Each path is fixed; if a child is renamed, FindChild returns null and the chained call
        // throws.
        m_TextRecord = transform.FindChild("Panel_ScoreBoard").FindChild("Contents").FindChild("Image").FindChild("Image_Right").FindChild("Panel1").FindChild("Text").GetComponent<Text>();
        m_TextWinningCount=transform.FindChild("Panel_ScoreBoard").FindChild("Contents").FindChild("Image").FindChild("Image_Right").FindChild("Panel2").FindChild("Text").GetComponent<Text>();
        m_TextRank=transform.FindChild("Panel_ScoreBoard").FindChild("Contents").FindChild("Image").FindChild("Image_Right").FindChild("Panel3").FindChild("Text").GetComponent<Text>();

        m_ScrollRect = transform.FindChild("Panel_ScoreBoard").GetComponent<ScrollRect>();


        Text_LimitTime = transform.FindChild("Panel_ChannelList").FindChild("Text_LimitTime").GetComponent<Text>();
    }

    public void UpdateUI()
    {
        // Localized format strings are filled from MultiModeInfo, here the game count followed by
        // the win count.
        m_TextRecord.text = string.Format(MyLocalize.Get("N전N승(멀티)"), MultiModeInfo.nGameCount, MultiModeInfo.nWinCount);
        m_TextWinningCount.text = string.Format(MyLocalize.Get("N연승"), MultiModeInfo.nWinningCount);
        m_TextRank.text = string.Format(MyLocalize.Get("N위"), MultiModeInfo.nRanking);

        RankingTimeUpdate();
    }

    /// <summary>
    /// Counts down to the next Monday 00:00 UTC, the reset the ranking screen shows. On a Monday
    /// the target is the following Monday, 7 days ahead.
    /// </summary>
    private void RankingTimeUpdate()
    {
        // Built from today's UTC date, and measured from the UTC time.
        DateTime date = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day,0,0,0, DateTimeKind.Utc);
        switch (date.DayOfWeek)
        {
            case DayOfWeek.Monday:
                date=date.AddDays(7);
                break;
            case DayOfWeek.Tuesday:
                date=date.AddDays(6);
                break;
            case DayOfWeek.Wednesday:
                date=date.AddDays(5);
                break;
            case DayOfWeek.Thursday:
                date=date.AddDays(4);
                break;
            case DayOfWeek.Friday:
                date=date.AddDays(3);
                break;
            case DayOfWeek.Saturday:
                date=date.AddDays(2);
                break;
            case DayOfWeek.Sunday:
                date=date.AddDays(1);
                break;
            default:
                break;
        }
        // Example: on a Wednesday at 15:30 UTC the target is that day's midnight plus 5 days,
        // leaving 4 days 8 hours 30 minutes.
        TimeSpan timeSpan = date.Subtract(DateTime.UtcNow);

        // Only the days, hours and minutes parts of the span are shown; seconds are not.
        Text_LimitTime.text = string.Format(MyLocalize.Get("랭킹 초기화 N일 N시간 N분 남았습니다."), timeSpan.Days.ToString(), timeSpan.Hours.ToString(), timeSpan.Minutes.ToString());

        
    }




    #region 버튼

    public void OnClickMakeRoom()
    {
        // Below 10000 a message is shown and the window stays closed. At exactly 10000 the window
        // opens, though Init there unlocks toggles only above 10000.
        if (LoginInfo.GameMoney < 10000)
        {
            BoxMessage msg = new BoxMessage(MyLocalize.Get("10,000골드 이하 입장불가."), BoxMessage.E_MSG_TYPE.OK);
            MessageBoxManager.instance.AddMessage(msg);
            return;
        }
        MakeRoomUIManager.instance.OpenWindow(MakeRoomUIManager.E_TYPE.MAKEROOM);
    }

    public void OnClickQuickStart()
    {
        if (LoginInfo.GameMoney < 10000)
        {
            BoxMessage msg = new BoxMessage(MyLocalize.Get("10,000골드 이하 입장불가."), BoxMessage.E_MSG_TYPE.OK);
            MessageBoxManager.instance.AddMessage(msg);
            return;
        }
        MakeRoomUIManager.instance.OpenWindow(MakeRoomUIManager.E_TYPE.QUICKSTART);
    }
    #endregion

    internal void Reset()
    {
        // Delegates to ChannelManager, which parks every room entry in its pool.
        ChannelManager.instance.Reset();
    }

    public void OnClickBoardButton()
    {
        // Above halfway jumps to the bottom (0), otherwise to the top (1), so repeated clicks
        // alternate between the two.
        if (m_ScrollRect.verticalNormalizedPosition > 0.5)
        {
            m_ScrollRect.verticalNormalizedPosition = 0;
        }
        else
        {
            m_ScrollRect.verticalNormalizedPosition = 1;
        }
    }
}
