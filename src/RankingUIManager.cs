/*
 * Drives a ranking screen with multi, single and info tabs: it asks the server for ranking data
 * and fills list and own-rank views from the reply packets. OpenRanking enters the multi tab.
 * SetState raises the chosen panel, disables its tab button and sends both ranking requests for a
 * list tab until that tab's list reply has been accepted. Reply handlers read packets field by
 * field, set the player's own-rank rows and percentile sliders, and build the full lists in
 * coroutines that pause every five rows. The multi own-rank reply also feeds the info tab: its
 * reward-bracket highlight, its reward texts and a countdown to the next weekly reset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class RankingUIManager : MonoBehaviour {

    /// <summary>
    /// Cached scene instance, filled lazily by the instance getter.
    /// </summary>
    private static RankingUIManager m_instance = null;

    public static RankingUIManager instance
    {
        get
        {
            // A destroyed Unity object compares false, so a destroyed or not-yet-found instance
            // starts a fresh scene search; the result is null if the scene holds none.
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(RankingUIManager)) as RankingUIManager;
            }

            return m_instance;
        }
    }

    /// <summary>
    /// MULTI and SINGLE are the list tabs and INFO is the reward tab; MAX is never shown and only
    /// serves as the starting value of m_Stage.
    /// </summary>
    enum State
    {
        MULTI = 0,
        SINGLE = 1,
        INFO,

        MAX
    }

    /// <summary>
    /// Starts at MAX so the first SetState call, from OpenRanking, never hits the same-state early
    /// return.
    /// </summary>
    State m_Stage = State.MAX;

    RankingListManager SingleListManager;
    RankingListManager MultiListManager;

    RankingItem MySingleItem;
    RankingItem MyMultiItem;
    RankingItem MyInfoItem;

    GameObject Panel_Single;
    GameObject Panel_Multi;
    GameObject Panel_Info;

    MyButton Button_Single;
    MyButton Button_Multi;
    MyButton Button_Info;

    /// <summary>
    /// Set only when a list reply is accepted, not when it is requested; until then every entry
    /// into that tab resends both requests, and once set, later list replies for that tab are
    /// dropped.
    /// </summary>
    bool m_bLoadSingle = false;
    bool m_bLoadMulti = false;

    Slider Slider_Single;
    Slider Slider_Multi;
    Slider Slider_Info;

    /// <summary>
    /// Fourteen reward-bracket rows on the info tab, indexed as InfoSelect expects; Text_Reward
    /// holds each row's label at the same index.
    /// </summary>
    GameObject[] Panel_Select;

    Text[] Text_Reward;

    Text Text_TimeInfo;
    Text Text_LimitTime;

	// Use this for initialization
	void Awake()
    {
        // Every reference is resolved through a fixed child-name path, so renaming or moving any
        // node in the prefab makes a FindChild return null and the chained call fails inside
        // Awake.
        SingleListManager = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Single").FindChild("Layout_Right").FindChild("Panel_List").FindChild("Contents").GetComponent<RankingListManager>();
        MultiListManager = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Multi").FindChild("Layout_Right").FindChild("Panel_List").FindChild("Contents").GetComponent<RankingListManager>();
        MySingleItem = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Single").FindChild("Layout_Right").FindChild("Panel_MyRank").FindChild("RankItem").GetComponent<RankingItem>();
        MyMultiItem = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Multi").FindChild("Layout_Right").FindChild("Panel_MyRank").FindChild("RankItem").GetComponent<RankingItem>();
        MyInfoItem = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Info").FindChild("Layout_Right").FindChild("Panel_MyRank").FindChild("RankItem").GetComponent<RankingItem>();

        Panel_Single = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Single").gameObject;
        Panel_Multi = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Multi").gameObject;
        Panel_Info = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Info").gameObject;

        Button_Single = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Button").FindChild("Button_SingleRank").GetComponent<MyButton>();
        Button_Multi = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Button").FindChild("Button_MultiRank").GetComponent<MyButton>();
        Button_Info = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Button").FindChild("Button_Info").GetComponent<MyButton>();

        Slider_Single = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Single").FindChild("Layout_Left").FindChild("Panel_Box").FindChild("Slider").GetComponent<Slider>();
        Slider_Multi = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Multi").FindChild("Layout_Left").FindChild("Panel_Box").FindChild("Slider").GetComponent<Slider>();
        Slider_Info = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Info").FindChild("Layout_Left").FindChild("Panel_Box").FindChild("Slider").GetComponent<Slider>();

        Panel_Select = new GameObject[14];
        Text_Reward = new Text[14];
        // Looks up children named Panel_0 through Panel_13, so the prefab must have exactly these
        // names under Panel_List.
        for (int i = 0; i < Panel_Select.Length; i++)
        {
            Panel_Select[i] = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Info").FindChild("Layout_Right").FindChild("Panel_Main").FindChild("Panel_List").FindChild("Panel_"+i.ToString()).FindChild("Panel_Item").gameObject;
            Text_Reward[i] = Panel_Select[i].transform.FindChild("Text").GetComponent<Text>();
        }
        
        Text_TimeInfo = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Info").FindChild("Layout_Right").FindChild("Panel_Main").FindChild("Panel_Info").FindChild("Panel_Text2").FindChild("Text").GetComponent<Text>();
        Text_LimitTime = transform.FindChild("Panel_Ranking").FindChild("Layout_Ranking").FindChild("Panel_Main").FindChild("Panel_Info").FindChild("Layout_Right").FindChild("Panel_Main").FindChild("Panel_Info").FindChild("Panel_TimeBox").FindChild("Text2").GetComponent<Text>();

        // Own-rank rows are prepared here, before any reply handler calls Set on them.
        MySingleItem.Init();
        MyMultiItem.Init();
        MyInfoItem.Init();
    }

    internal void OpenRanking()
    {
        // first state
        SetState(State.MULTI);
    }

    /// <summary>
    /// Only a tab change does work; picking the tab already shown does nothing, so the list is not
    /// re-initialised and nothing is resent.
    /// </summary>
    void SetState(State state)
    {
        if (m_Stage == state) return;

        m_Stage = state;

        switch (state)
        {
            case State.SINGLE:
                {
                    // Moving the chosen panel to sibling index 2 makes it draw after the panels at
                    // lower indices, which puts it on top.
                    Panel_Single.transform.SetSiblingIndex(2);
                    Button_Single.SetEnable(false);
                    Button_Multi.SetEnable(true);
                    Button_Info.SetEnable(true);

                    // The list is re-initialised before the requests go out, so rows built by the
                    // reply coroutine land in a freshly prepared list.
                    SingleListManager.Init();

                    // Both the own-rank request and the list request are sent together; the
                    // own-rank reply has no load flag and is applied every time it arrives.
                    if(!m_bLoadSingle)
                    {
                        SocketManager.SendPacket(COMM_MSG.CSR_CP_RANKING_SINGLE_MY);
                        SocketManager.SendPacket(COMM_MSG.CSR_CP_RANKING_SINGLE);
                    }
                }
                break;

            case State.MULTI:
                {
                    Panel_Multi.transform.SetSiblingIndex(2);
                    Button_Single.SetEnable(true);
                    Button_Multi.SetEnable(false);
                    Button_Info.SetEnable(true);

                    MultiListManager.Init();

                    if (!m_bLoadMulti)
                    {
                        SocketManager.SendPacket(COMM_MSG.CSR_CP_RANKING_MULTI_MY);
                        SocketManager.SendPacket(COMM_MSG.CSR_CP_RANKING_MULTI);
                    }
                }
                break;

            // The info tab sends no request; its values are filled by RecvRankingMulTiMy.
            case State.INFO:
                {
                    Panel_Info.transform.SetSiblingIndex(2);
                    Button_Single.SetEnable(true);
                    Button_Multi.SetEnable(true);
                    Button_Info.SetEnable(false);
                }
                break;
        }
    }

    #region Button CallBack
    /// <summary>
    /// Entry points for the tab buttons; each goes through SetState, so a click on the current tab
    /// is ignored.
    /// </summary>
    public void SetSingle() { SetState(State.SINGLE); }
    public void SetMulti() { SetState(State.MULTI); }
    public void SetInfo() { SetState(State.INFO); }
    #endregion

    /// <summary>
    /// Fields are read in a fixed order (rank, nick, photo URL, percentile, money), which must
    /// match the order the server writes them.
    /// </summary>
    internal void RecvRankingSingleMy(Packet packet)
    {
        int nRank = packet.GetInt();
        string strNick = packet.GetString();
        string strPhotoURL = packet.GetString();
        double dPercentile = packet.GetDouble();
        long nTmoney = packet.GetLong();

        // The sex value comes from the logged-in player, not from the packet.
        MySingleItem.Set(nRank, strNick, nTmoney, LoginInfo.nSex);

        // A rank of 0 or below means unranked and pins the slider at 100; otherwise the percentile
        // is used, e.g. rank 42 with 3.7 sets the slider to 3.7.
        if (nRank > 0)
            Slider_Single.value = (float)dPercentile;
        else
            Slider_Single.value = 100.0f;

        StartCoroutine(LoadPhoto(strPhotoURL, MySingleItem));
    }

    internal void RecvRankingSingle(Packet packet)
    {
        // Only the first list reply is used; the flag is set before the coroutine starts, so a
        // second reply arriving mid-build is dropped too.
        if (m_bLoadSingle) return;
        m_bLoadSingle = true;

        StartCoroutine(RecvRankingSingleListCoroutine(packet));
    }

    IEnumerator RecvRankingSingleListCoroutine(Packet packet)
    {
        short nItemCount = packet.GetShort();
        // Waits one frame after reading the count before adding any rows.
        yield return null;

        for (byte i = 0; i < nItemCount; ++i)
        {
            int nNo = packet.GetInt();
            long nSeq = packet.GetLong();
            string strNick = packet.GetString();
            long nTmoney = packet.GetLong();
            string strPhotoURL = packet.GetString();
            short nSex = packet.GetShort();

            SingleListManager.AddItem(nNo, nSeq, strNick, nTmoney, strPhotoURL, nSex);

            // A separator line goes between rows, never after the last one.
            if (i != nItemCount - 1)
                SingleListManager.AddLine();

            // Yields after every fifth row (indices 4, 9, 14…); with 12 rows it pauses after rows
            // 4 and 9, then calls RecvListDone after row 11.
            if (i % 5 == 4)
            {
                yield return null;
            }
        }

        SingleListManager.RecvListDone();
    }

    /// <summary>
    /// Handles the multi own-rank reply, which fills both the multi tab and the info tab and then
    /// refreshes the info tab's bracket, reset countdown and reward texts.
    /// </summary>
    internal void RecvRankingMulTiMy(Packet packet)
    {
        int nRank = packet.GetInt();
        string strNick = packet.GetString();
        string strPhotoURL = packet.GetString();
        double dPercentile = packet.GetDouble();
        long nTmoney = packet.GetLong();

        MyMultiItem.Set(nRank, strNick, nTmoney, LoginInfo.nSex);
        MyInfoItem.Set(nRank, strNick, nTmoney, LoginInfo.nSex);

        if (nRank > 0)
        {
            Slider_Multi.value = (float)dPercentile;
            Slider_Info.value = (float)dPercentile;
        }
        else
        {
            Slider_Multi.value = 100.0f;
            Slider_Info.value = 100.0f;
        }

        // One download sets the same photo on both own-rank rows.
        StartCoroutine(LoadPhoto(strPhotoURL, MyInfoItem, MyMultiItem));

        // The percentile is passed even for an unranked player; InfoSelect returns at once when
        // the rank is below 1.
        InfoSelect(nRank, (float)dPercentile);

        RankingTimeUpdate();
        RankingInfoUpdate();
    }

    /// <summary>
    /// Copies entries 0 to 13 of GD.g_RankingInfo into the reward labels, so that array needs at
    /// least 14 entries.
    /// </summary>
    void RankingInfoUpdate()
    {
        for (int i = 0; i < Text_Reward.Length; i++)
        {
            Text_Reward[i].text = GD.g_RankingInfo[i];
        }
    }

    /// <summary>
    /// Finds the next Monday at 0:00 UTC, from today's UTC date. On a Monday
    /// it goes a full 7 days ahead, never to the same day. Example: on a Thursday, adding 4 days
    /// gives the coming Monday.
    /// </summary>
    void RankingTimeUpdate()
    {
        DateTime now = DateTime.UtcNow;

        DateTime UpdateTime = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, DateTimeKind.Utc);

        switch (UpdateTime.DayOfWeek)
        {
            case DayOfWeek.Monday:
                UpdateTime = UpdateTime.AddDays(7);
                break;
            case DayOfWeek.Tuesday:
                UpdateTime = UpdateTime.AddDays(6);
                break;
            case DayOfWeek.Wednesday:
                UpdateTime = UpdateTime.AddDays(5);
                break;
            case DayOfWeek.Thursday:
                UpdateTime = UpdateTime.AddDays(4);
                break;
            case DayOfWeek.Friday:
                UpdateTime = UpdateTime.AddDays(3);
                break;
            case DayOfWeek.Saturday:
                UpdateTime = UpdateTime.AddDays(2);
                break;
            case DayOfWeek.Sunday:
                UpdateTime = UpdateTime.AddDays(1);
                break;
        }

        // The countdown is taken from a fresh UtcNow and shown as days, hours and minutes; e.g.
        // Thursday 15:30 UTC gives 3 days 8 hours 30 minutes to Monday 0:00.
        TimeSpan LimitTime = UpdateTime.Subtract(DateTime.UtcNow);

        // The weekday and hour shown are converted to device local time, so outside UTC they can
        // differ from Monday 0:00.
        Text_TimeInfo.text = string.Format(MyLocalize.Get("랭킹은 매주 N요일 N시 정각에 초기화 됩니다."), UpdateTime.ToLocalTime().DayOfWeek.ToString(), UpdateTime.ToLocalTime().Hour.ToString());
        Text_LimitTime.text = string.Format(MyLocalize.Get("N일 N시간 N분"), LimitTime.Days.ToString(), LimitTime.Hours.ToString(), LimitTime.Minutes.ToString());
    }

    /// <summary>
    /// Picks one bracket row to highlight: the first three rows go by absolute rank (1, up to 10,
    /// up to 100), the rest by percentile. E.g. rank 57 gives row 2, rank 350 at 4.2 percent gives
    /// row 4, and a percentile above 100 highlights nothing. It only turns images on.
    /// </summary>
    void InfoSelect(int nNo, float fPercentile)
    {
        if (nNo < 1) return;

        if (nNo == 1)
            Panel_Select[0].GetComponent<Image>().enabled = true;
        else if (nNo <= 10)
            Panel_Select[1].GetComponent<Image>().enabled = true;
        else if (nNo <= 100)
            Panel_Select[2].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 1.0f)
            Panel_Select[3].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 5.0f)
            Panel_Select[4].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 10.0f)
            Panel_Select[5].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 20.0f)
            Panel_Select[6].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 30.0f)
            Panel_Select[7].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 40.0f)
            Panel_Select[8].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 50.0f)
            Panel_Select[9].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 60.0f)
            Panel_Select[10].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 70.0f)
            Panel_Select[11].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 80.0f)
            Panel_Select[12].GetComponent<Image>().enabled = true;
        else if (fPercentile <= 100.0f)
            Panel_Select[13].GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// Loads one photo for two rows, the multi and info own-rank items.
    /// </summary>
    IEnumerator LoadPhoto(string url, RankingItem item1, RankingItem item2)
    {
        if (url.Equals(string.Empty))
        {
            var retSprite = DefaultSprite();

            item1.Image_Photo.sprite = retSprite;
            item2.Image_Photo.sprite = retSprite;
        }

        var www = new WWW(url);
        yield return www;

        // On success a sprite covering the whole downloaded texture is built, with its pivot at
        // (0,0) from new Vector2(); on error both rows get the default sprite.
        if (www.error == null)
        {
            var retSprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2());

            item1.Image_Photo.sprite = retSprite;
            item2.Image_Photo.sprite = retSprite;
        }
        else
        {
            var retSprite = DefaultSprite();

            item1.Image_Photo.sprite = retSprite;
            item2.Image_Photo.sprite = retSprite;
        }
    }

    /// <summary>
    /// Single-row version used for the single tab; it also disposes the WWW after use.
    /// </summary>
    IEnumerator LoadPhoto(string url, RankingItem item)
    {
        if (url.Equals(string.Empty))
        {
            item.Image_Photo.sprite = DefaultSprite();
        }

        var www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            item.Image_Photo.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2());
        }
        else
        {
            item.Image_Photo.sprite = DefaultSprite();
        }
        www.Dispose();
    }

    /// <summary>
    /// Default sprite is chosen by whether the logged-in player's nSex equals 1.
    /// </summary>
    private Sprite DefaultSprite()
    {
        return GD.DefaultCaracterSprite(LoginInfo.nSex == 1);
    }

    /// <summary>
    /// Same accept-once rule as RecvRankingSingle, using m_bLoadMulti.
    /// </summary>
    internal void RecvRankingMulti(Packet packet)
    {
        if (m_bLoadMulti) return;
        m_bLoadMulti = true;

        StartCoroutine(RecvRankingMultiCoroutine(packet));
    }

    /// <summary>
    /// Reads the same row layout as the single list, but starts adding rows in the same frame, with
    /// no initial yield.
    /// </summary>
    internal IEnumerator RecvRankingMultiCoroutine(Packet packet)
    {
        short nItemCount = packet.GetShort();

        for (byte i = 0; i < nItemCount; ++i)
        {
            int nNo = packet.GetInt();
            long nSeq = packet.GetLong();
            string strNick = packet.GetString();
            long nTmoney = packet.GetLong();
            string strPhotoURL = packet.GetString();
            short nSex = packet.GetShort();

            MultiListManager.AddItem(nNo, nSeq, strNick, nTmoney, strPhotoURL, nSex);

            if (i != nItemCount - 1)
                MultiListManager.AddLine();

            if (i % 5 == 4)
            {
                yield return null;
            }
        }

        MultiListManager.RecvListDone();
    }
}
