/*
 * Shows a short chat log over the game UI and sends preset macro chat messages. Awake collects the
 * Text children of Panel_Chatting under GameUIManager, and every message goes through AddChat.
 * AddChat rewrites the oldest line and moves it to the end, so the fixed set of lines always holds
 * the newest messages. Each new line makes all lines fully visible and restarts an 11-second
 * timer. Update counts that timer down and fades the lines out during the last second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChattingUIManager : MonoBehaviour {
    private const string TAG = "ChattingUIManager";
    /// <summary>
    /// Found lazily by the instance getter. Unity's null check on objects also treats a destroyed
    /// instance as missing, so it is searched for again.
    /// </summary>
    private static ChattingUIManager m_instance;
    private Canvas m_canvas;
    private GameObject m_ObjChatting;
    /// <summary>
    /// Filled once in Awake in the children's first order. AddChat later reorders the siblings but
    /// not this array, so the array is only used for changes that apply to every line.
    /// </summary>
    private Text[] ChatTexts;
    /// <summary>
    /// Seconds left before the log is hidden. AddChat sets it to 11 and Update counts it down.
    /// </summary>
    private float m_Timertime;

    public static ChattingUIManager instance {
        get {
            if (!m_instance) {
                m_instance = FindObjectOfType<ChattingUIManager>();
            }
            return m_instance;
        }
    }

    public void Awake() {
        m_canvas = GetComponent<Canvas>();
        m_ObjChatting = GameUIManager.instance.transform.FindChild("Panel_Chatting").gameObject;
        ChatTexts = new Text[m_ObjChatting.transform.childCount];
        for (int i = 0; i < m_ObjChatting.transform.childCount; i++) {
            ChatTexts[i] = m_ObjChatting.transform.GetChild(i).GetComponent<Text>();
        }
    }

    public void Update() {
        if (m_Timertime > 0f) {
            m_Timertime -= Time.deltaTime;
            // For example, after being set to 11 the lines stay opaque for 10 seconds, then alpha
            // follows the timer from 1 down to 0. Once the timer goes below zero, alpha is forced
            // to 0 and the outer check stops further updates.
            if (m_Timertime < 0f) {
                SetAlpa(0f);
            } else if (m_Timertime < 1f) {
                SetAlpa(m_Timertime);
            }
        }
    }

    internal void Reset() {
        for (int i = 0; i < m_ObjChatting.transform.childCount; i++) {
            ChatTexts[i].text = string.Empty;
        }
    }

    private void SetAlpa(float alpha) {
        for (int i = 0; i < m_ObjChatting.transform.childCount; i++) {
            Color color = ChatTexts[i].color;
            color.a = alpha;
            ChatTexts[i].color = color;
        }
    }

    internal void Show() {
        m_canvas.enabled = true;
    }

    private void Hide() {
        m_canvas.enabled = false;
    }

    public void OnClickExit() {
        Hide();
    }

    public void OnClickButtonSend(string strNum) {
        // The button's string argument is the macro index. A value that isn't a number makes
        // int.Parse throw before anything is sent.
        COMMON_PACKET.Set(int.Parse(strNum));
        SocketManager.SendPacket(COMM_MSG.CSR_MACRO_FIELD_CHAT);
        Hide();
    }

    internal void RecvMacroChat(string strNickName, short nSex, int nMacroChatIdx) {
        // A line from a sender whose nickname matches the local player is shown in yellow. Sex 1
        // gets ♂ and any other value gets ♀.
        AddChat(string.Format("<{0}{1}> : {2}", strNickName, nSex == 1 ? "♂" : "♀", GetChatMessget(nMacroChatIdx)), strNickName.Equals(LoginInfo.sNick));
    }

    private string GetChatMessget(int index) {
        // The localization key is "Chat" followed by the index, so index 3 looks up "Chat3".
        return MyLocalize.Get("Chat" + index.ToString());
    }

    internal void AddChat(string str, bool bYellow) {
        // Reuses child 0, the oldest line, and moves it last, so the Text children act as a
        // rolling buffer of recent messages.
        UnityEngine.Transform line = m_ObjChatting.transform.GetChild(0);
        Text text = line.GetComponent<Text>();
        if (bYellow) {
            text.color = Color.yellow;
        } else {
            text.color = Color.white;
        }
        text.text = str;
        line.SetAsLastSibling();
        // Any new line resets every line to full opacity, not just the new one.
        SetAlpa(1f);
        m_Timertime = 11f;
    }

    internal void AddResult() {
        AddChat("------[" + MyLocalize.Get("게임 결과") + "]------", false);
    }

    internal void AddResultLine() {
        AddChat("----------------------", false);
    }

    internal void AddJoin(string strNickName, short sex) {
        AddChat(string.Format(MyLocalize.Get("N님입장"), strNickName, sex == 1 ? "♂" : "♀"), false);
    }

    internal void AddRemove(string strNickName, short sex) {
        AddChat(string.Format(MyLocalize.Get("N님퇴장"), strNickName, sex == 1 ? "♂" : "♀"), false);
    }

    internal void AddJoinMe() {
        AddChat(string.Format(MyLocalize.Get("N님입장"), LoginInfo.sNick, LoginInfo.nSex == 1 ? "♂" : "♀"), false);
        AddChat(string.Format(MyLocalize.Get("Gold방입니다."), PlayRoomInfo.nBaseMoney), false);
    }

    internal void AddResult(string strNickName, int sex, long money) {
        string amount = string.Empty;
        if (money >= 0L) {
            // The sign is always written out. For example, 500 becomes "+ 500", 0 becomes "+ 0"
            // and -500 becomes "- 500".
            amount = "+ " + money.ToString();
        } else {
            amount = "- " + (money * -1L).ToString();
        }
        AddChat(string.Format(MyLocalize.Get("N님Gold"), strNickName, sex == 1 ? "♂" : "♀", amount), false);
    }

    internal void AddStartSingleGame() {
        switch (GD.g_GameType) {
            case E_GAME_TYPE.SINGLE_CHALLENGE:
                // The level shown is DestroyCount plus one. Game types other than these two add no
                // line.
                AddChat(string.Format(MyLocalize.Get("격파모드레벨도전"), SingleModeInfo.DestroyCount + 1), false);
                break;
            case E_GAME_TYPE.SINGLE_TUTORIAL:
                AddChat(string.Format(MyLocalize.Get("연습모드시작"), SingleModeInfo.DestroyCount + 1), false);
                break;
        }
    }
}
