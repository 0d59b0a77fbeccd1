/*
 * Acts as the in-game HUD hub: it binds the player panels, action buttons, title and all-pass
 * images by child name in Awake, caches their animation anchor points in Start, and then relays
 * game events to other singletons. Button handlers forward to GameDealer.instance.PlayerUser, and
 * in tutorial mode drop and pass are gated through TutorialManager. Turn, call and pass updates
 * fan out to TableUIManager and to the four PlayerUIManager panels indexed by seat position.
 * Multiplayer join, leave and ready events update GameDealer.instance.PlayerList slots and the
 * chat log, and exit requests branch on GD.g_GameType.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

internal class GameUIManager : MonoBehaviour
{
    const string TAG = "GameUIManager";

    /// <summary>
    /// Lazy scene lookup: the first access searches with FindObjectOfType and caches the result in
    /// m_instance, so later calls skip the search; it yields null while no active GameUIManager
    /// exists.
    /// </summary>
    public static GameUIManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.FindObjectOfType<GameUIManager>();
            }
            return m_instance;
        }
    }

    static GameUIManager m_instance;


    [HideInInspector]
    public PlayerUIManager[] m_PlayerUIManagers = new PlayerUIManager[4];

    [HideInInspector]
    public Button m_btnDrop;
    [HideInInspector]
    public Button m_btnPass;
    [HideInInspector]
    public Button m_btnSortByNumber;
    [HideInInspector]
    public Button m_btnSortByMuni;

    public Sprite[] m_SpritePai;

    Image m_ImageStartTraining;
    Vector3 m_V3StartTraining;
    Vector3 m_V3StartTrainingOut;

    Image m_ImageStartChallenge;
    Text m_TextStartChallenge;
    Vector3 m_V3StartChallenge;
    Vector3 m_V3StartChallengeOut;

    Image m_ImageAllPass;
    Vector3 m_V3StartAllPass;
    Vector3 m_V3MainAllPass;
    Vector3 m_V3OutAllPass;

    public bool m_bExitReservation = false;

    void Awake()
    {

        // Every lookup depends on the exact child names in the hierarchy; FindChild returns null
        // for a missing name, and the chained GetComponent call would then throw during Awake.
        m_PlayerUIManagers[0] = transform.FindChild("Panel_PlayerHome").GetComponent<PlayerUIManager>();
        m_PlayerUIManagers[1] = transform.FindChild("Panel_PlayerLeft").GetComponent<PlayerUIManager>();
        m_PlayerUIManagers[2] = transform.FindChild("Panel_PlayerFront").GetComponent<PlayerUIManager>();
        m_PlayerUIManagers[3] = transform.FindChild("Panel_PlayerRight").GetComponent<PlayerUIManager>();

        m_btnPass = transform.FindChild("Button_Pass").GetComponent<Button>();
        m_btnDrop = transform.FindChild("Button_Drop").GetComponent<Button>();
        m_btnSortByNumber = transform.FindChild("Button_SortNumber").GetComponent<Button>();
        m_btnSortByMuni = transform.FindChild("Button_SortMuni").GetComponent<Button>();

        m_ImageStartTraining = transform.FindChild("Panel_StartTraining").FindChild("Image_StartTraining").GetComponent<Image>();
        m_ImageStartChallenge = transform.FindChild("Panel_StartChallenge").FindChild("Image_StartChallenge").GetComponent<Image>();
        m_TextStartChallenge = m_ImageStartChallenge.transform.FindChild("Text").GetComponent<Text>();
        m_ImageAllPass = transform.FindChild("Panel_AllPass").FindChild("Image_AllPass").GetComponent<Image>();
        m_TilePrice = transform.FindChild("Image_TilePrice").GetComponent<ImageFont>();

        m_ButtonExit = transform.FindChild("Button_Exit").GetComponent<Button>();
        m_ButtonExitReserve = transform.FindChild("Button_ExitReserve").GetComponent<Button>();
        // The reserve-exit button starts hidden, so only the normal exit button shows until
        // SetButtonExitReserve(true) swaps them.
        m_ButtonExitReserve.gameObject.SetActive(false);
        m_ReadyCounter = transform.FindChild("Panel_ReadyCounter").GetComponent<ReadyCounter>();

        Button_Chat = transform.FindChild("Button_Chatting").gameObject;
    }

    void Start()
    {
        // World positions are captured once here and serve as the anchors that SlideOutTitle,
        // ResetGameModeTitle and ShowAllPassAni snap the images back to before each tween.
        m_V3StartTraining = transform.FindChild("Panel_StartTraining").FindChild("Image_StartTraining").position;
        m_V3StartChallenge = transform.FindChild("Panel_StartChallenge").FindChild("Image_StartChallenge").position;
        m_V3StartTrainingOut = transform.FindChild("Panel_StartTraining").FindChild("Position_Out").position;
        m_V3StartChallengeOut = transform.FindChild("Panel_StartChallenge").FindChild("Position_Out").position;
        m_V3StartAllPass = transform.FindChild("Panel_AllPass").FindChild("Position_Start").position;
        m_V3MainAllPass = transform.FindChild("Panel_AllPass").FindChild("Position_Main").position;
        m_V3OutAllPass = transform.FindChild("Panel_AllPass").FindChild("Position_Out").position;
    }

    ImageFont m_TilePrice;
    Button m_ButtonExit, m_ButtonExitReserve;
    internal ReadyCounter m_ReadyCounter;

    /// <summary>
    /// Keeps exactly one of the two exit buttons active: true shows the reserve button, false shows
    /// the normal one.
    /// </summary>
    public void SetButtonExitReserve(bool b)
    {
        if (b)
        {
            m_ButtonExit.gameObject.SetActive(false);
            m_ButtonExitReserve.gameObject.SetActive(true);
        }
        else
        {
            m_ButtonExit.gameObject.SetActive(true);
            m_ButtonExitReserve.gameObject.SetActive(false);
        }
    }

    void Update()
    {
    }



    public void OnClickButtonSortByNumber()
    {
        GameDealer.instance.PlayerUser.SortByNumber();
    }

    public void OnClickButtonSortByMuni()
    {
        GameDealer.instance.PlayerUser.SortByMuni();
    }

    public void OnClickDrop()
    {
        // In the tutorial a drop runs only when TutorialManager allows it, and the tutorial then
        // advances; otherwise the click is ignored. In other modes it drops directly.
        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            if (TutorialManager.instance.isSelectableDropButton())
            {
                GameDealer.instance.PlayerUser.UserDrop();
                TutorialManager.instance.Next();
            }
        }
        else
        {
            GameDealer.instance.PlayerUser.UserDrop();
        }
    }

    public void OnClickPass()
    {
        // Same gating as OnClickDrop, applied to the pass button.
        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            if (TutorialManager.instance.isSelectablePassButton())
            {
                GameDealer.instance.PlayerUser.UserPass();
                TutorialManager.instance.Next();
            }
        }
        else
        {
            GameDealer.instance.PlayerUser.UserPass();
        }
    }

    public void ExitGame()
    {
        GameDealer.instance.ExitGame();
    }

    public void OnClickExit()
    {
        print("OnClickExit");
        // Runs as a coroutine because the challenge and tutorial branches must wait for the
        // player's answer in a message box.
        StartCoroutine(OnClickExitCoroutine());
    }

    public void OnClickExitReserve()
    {
        SocketManager.SendPacket(COMM_MSG.CSR_LB_RESERVE_QUIT);
    }

    public IEnumerator OnClickExitCoroutine()
    {
        switch (GD.g_GameType)
        {
            case E_GAME_TYPE.SINGLE_CHALLENGE:
                long nPlusMoney = 0;
                // CalculateResult runs before m_PaiScore is read for the penalty.
                GameDealer.instance.PlayerUser.CalculateResult();
                // Penalty is score × stage betting price × 3; for example, a score of 10 at a
                // price of 100 gives 3000, which is later subtracted from LoginInfo.GameMoney and
                // sent as -3000.
                nPlusMoney = GameDealer.instance.PlayerUser.m_GamePlayerInfo.m_PaiScore * GameDealer.instance.m_StageInfo.m_nBatiingPrice * 3;


                BoxMessage boxMessage = new BoxMessage(string.Format(MyLocalize.Get("게임을 나가면 패널티를 받습니다."),GD.ToCommaString(nPlusMoney)), BoxMessage.E_MSG_TYPE.YES_NO);
                // Yielding on the message-box coroutine suspends this method until it finishes, so
                // m_eReturn is read only after the player has answered.
                yield return StartCoroutine(MessageBoxManager.instance.AddMessageCoroutine(boxMessage));
                if (boxMessage.m_eReturn == BoxMessage.E_MSG_RETRUN.YES)
                {
                    short nTraining = 0;
                    short nDestroyCount = 0;
                    // Money and the game count change locally first; the update packet is then
                    // sent and ExitGame runs, all only when the player chose YES.
                    LoginInfo.GameMoney -= nPlusMoney;
                    SingleModeInfo.nGameCount++;
                    CSR_LP_SINGLE_MODE_UPDATE.Set(SingleModeInfo.nGameCount, 3, nTraining, nDestroyCount, -nPlusMoney);
                    SocketManager.SendPacket(COMM_MSG.CSN_LP_SINGLE_MODE_UPDATE);
                    ExitGame();
                }
                break;
             case E_GAME_TYPE.SINGLE_TUTORIAL:
                // The prompt depends on SingleModeInfo.nTraining being 1; either way, a YES closes
                // the tutorial before exiting.
                if(SingleModeInfo.nTraining==1)
                    boxMessage = new BoxMessage(MyLocalize.Get("연습모드를 나가시겠습니까?"), BoxMessage.E_MSG_TYPE.YES_NO);
                else
                    boxMessage = new BoxMessage(MyLocalize.Get("게임을 종료하시겠습니까?"), BoxMessage.E_MSG_TYPE.YES_NO);

                yield return StartCoroutine(MessageBoxManager.instance.AddMessageCoroutine(boxMessage));
                if (boxMessage.m_eReturn == BoxMessage.E_MSG_RETRUN.YES)
                {
                    TutorialManager.instance.Close();
                    ExitGame();
                }
                break;

            case E_GAME_TYPE.MULTY:
                // Multiplayer sends the leave request without asking and does not exit here;
                // RemoveUser calls ExitGame once the removed user's index matches
                // PlayerRoomInfo.nMyIndex.
                SocketManager.SendPacket(COMM_MSG.CSR_LB_LEAVE);
                break;
        }
    }

    public void UpdateLastPai(Jokbo jokbo)
    {
        GD.LOG(tag, "UpdateLastPai");
        // The combination is sorted by number before it is handed to both GameDealer and
        // LastPaiUIManager.
        jokbo.SortPaiByNumber();
        GameDealer.instance.UpdateLastPai(jokbo);
        LastPaiUIManager.instance.UpdateLastPai(jokbo);
    }

    public void SetFirst(GamePlayer.E_POSITION ePos)
    {
        // Flags only the panel whose index equals ePos as first and clears every other, then
        // resets the table and gives that seat the turn.
        for (int i = 0; i < m_PlayerUIManagers.Length; i++)
        {
            if (i == (int)ePos)
            {
                m_PlayerUIManagers[i].SetFirst(true);
            }
            else
            {
                m_PlayerUIManagers[i].SetFirst(false);
            }
        }
        TableUIManager.instance.Reset();
        SetTurn(ePos);
    }

    public void SetTurn(GamePlayer.E_POSITION ePos)
    {
        // The table indicator updates first, then each panel's turn flag is set true only at index
        // (int)ePos.
        TableUIManager.instance.SetTurn(ePos);

        for (int i = 0; i < m_PlayerUIManagers.Length; i++)
        {
            if (i == (int)ePos)
            {
                m_PlayerUIManagers[i].SetTurn(true);
            }
            else
            {
                m_PlayerUIManagers[i].SetTurn(false);
            }
        }

        // Only the local player's turn plays the my-turn sound, and the device vibrates only when
        // SettingData.Vib is on.
        if (ePos == GamePlayer.E_POSITION.HOME)
        {

            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_MY_TURN);
            if (SettingData.Vib)
                Handheld.Vibrate();
        }

    }

    public void SetCall(GamePlayer.E_POSITION ePos, float time)
    {
        TableUIManager.instance.SetCall(ePos, time);
    }

    public void SetPass(GamePlayer.E_POSITION ePos, float time)
    {
        TableUIManager.instance.SetPass(ePos, time);
    }

    public void ResetCallPass(GamePlayer.E_POSITION ePos)
    {
        TableUIManager.instance.ResetLight(ePos);
    }

    public void UiTurnStart(GamePlayer.E_POSITION ePos)
    {
    }

    void OnApplicationQuit()
    {

        // Tears down the socket connection when the application quits.
        SocketManager.Destroy();
    }

    internal void ShowAllPass(float time)
    {
        // Runs as a coroutine so the banner can start after a delay of time seconds.
        StartCoroutine(ShowAllPassAni(time));
    }

    public IEnumerator ShowAllPassAni(float time)
    {
        yield return new WaitForSeconds(time);

        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_ALLPASS);

        // Snapping to the start anchor lets the animation replay from the same point each time.
        m_ImageAllPass.transform.position = m_V3StartAllPass;

        iTween.MoveTo(m_ImageAllPass.gameObject, iTween.Hash(
               "position", m_V3MainAllPass,
                "time", 0.5f
                ));
        // The 1 s wait covers the 0.5 s slide in plus a 0.5 s hold before the 0.5 s slide out, so
        // the banner is gone about time + 1.5 s after the call.
        yield return new WaitForSeconds(1f);

        iTween.MoveTo(m_ImageAllPass.gameObject, iTween.Hash(
               "position", m_V3OutAllPass,
                "time", 0.5f
                ));
    }

    internal void SlideOutTitle(E_GAME_TYPE e_GAME_TYPE, float time)
    {
        // Chosen by GD.g_GameType; multiplayer matches no case, so no title slides.
        switch (GD.g_GameType)
        {
            case E_GAME_TYPE.SINGLE_CHALLENGE:
                m_ImageStartChallenge.transform.position = m_V3StartChallenge;
                // The format gets SingleModeInfo.DestroyCount + 1, so a DestroyCount of 2 fills in
                // 3.
                m_TextStartChallenge.text = string.Format(MyLocalize.Get("레벨도전"), SingleModeInfo.DestroyCount + 1);
                m_ImageStartChallenge.enabled = true;
                iTween.MoveTo(m_ImageStartChallenge.gameObject, iTween.Hash(
                      "position", m_V3StartChallengeOut,
                      "time", time,
                      "EaseType",
                      "easeInQuint"

                       ));
                break;
            case E_GAME_TYPE.SINGLE_TUTORIAL:
                m_ImageStartTraining.transform.position = m_V3StartTraining;
                m_ImageStartTraining.enabled = true;
                iTween.MoveTo(m_ImageStartTraining.gameObject, iTween.Hash(
             "position", m_V3StartTrainingOut,
              "time", time,
              "EaseType",
              "easeInQuint"

               ));
                break;
        }
    }

    internal void ResetGameModeTitle(E_GAME_TYPE e_GAME_TYPE)
    {
        // Both titles are first parked at their out positions, then only the current mode's title
        // is returned to its start anchor and enabled; in multiplayer both stay out.
        m_ImageStartChallenge.transform.position = m_V3StartChallengeOut;
        m_ImageStartTraining.transform.position = m_V3StartTrainingOut;

        switch (GD.g_GameType)
        {
            case E_GAME_TYPE.SINGLE_CHALLENGE:
                m_ImageStartChallenge.transform.position = m_V3StartChallenge;
                m_TextStartChallenge.text = string.Format(MyLocalize.Get("레벨도전"), SingleModeInfo.DestroyCount + 1);
                m_ImageStartChallenge.enabled = true;
                break;
            case E_GAME_TYPE.SINGLE_TUTORIAL:
                m_ImageStartTraining.transform.position = m_V3StartTraining;
                m_ImageStartTraining.enabled = true;
                break;
        }
    }

    internal void Reset()
    {
        // Clears the result screen, restores the mode title, closes the ready countdown and
        // rebuilds the last-played display, in that order.
        ResultUIManager.instance.Reset();
        instance.ResetGameModeTitle(GD.g_GameType);
        m_ReadyCounter.Close();
        ResetLastPai();
    }

    private void ResetLastPai()
    {
        LastPaiUIManager.instance.Reset();
    }

    public void SetTilePrice(int price)
    {
        m_TilePrice.SetValue(price);
    }

    internal void ResetMultiInfo()
    {
        // Resets every GamePlayer in the dealer's list, whether occupied or not.
        foreach (GamePlayer p in GameDealer.instance.PlayerList)
        {
            p.Reset();
        }
    }

    internal void UpdateMultiInfo()
    {
        foreach (UserInfo userInfo in GD.g_UserInfos)
        {
            GD.LOG(TAG, "userInfo.nGameIndex" + userInfo.nGameIndex);
            // Only indices from 0 to GD.DF_MAX_USER_COUNT - 1 map to a PlayerList slot; an entry
            // with index -1, for example, is skipped.
            if (userInfo.nGameIndex >= 0 && userInfo.nGameIndex < GD.DF_MAX_USER_COUNT)
            {
                GameDealer.instance.PlayerList[userInfo.nGameIndex].UpdateMultiInfo(userInfo);
            }
        }
    }

    internal void UpdateMultiInfo(UserInfo userInfo)
    {
        // The join line is added to chat only when the index is in range and the slot was updated.
        if (userInfo.nGameIndex >= 0 && userInfo.nGameIndex < GD.DF_MAX_USER_COUNT)
        {
            GameDealer.instance.PlayerList[userInfo.nGameIndex].UpdateMultiInfo(userInfo);
            ChattingUIManager.instance.AddJoin(userInfo.strNickName, userInfo.nSex);
        }
    }
    internal void RemoveUser(UserInfo userInfo)
    {
        // The leave message is logged before any branch, so it appears even for the local player.
        ChattingUIManager.instance.AddRemove(userInfo.strNickName, userInfo.nSex);

        // When the local player is removed during RESULT, only the state is set to EXITED instead
        // of leaving at once; in any other state the game exits. The return skips userInfo.ReSet
        // in both cases.
        if (userInfo.nGameIndex == PlayRoomInfo.nMyIndex)
        {
            if (GameDealer.instance.m_EPlayState == GameDealer.E_PLAYSTATE.RESULT)
            {
                GameDealer.instance.m_EPlayState = GameDealer.E_PLAYSTATE.EXITED;
            }
            else
            {
                ExitGame();
            }
            return;
        }
        else
        {
            // Another player's slot is cleared with a sound only when the index is below
            // DF_MAX_USER_COUNT; a larger index is just printed.
            if (userInfo.nGameIndex < GD.DF_MAX_USER_COUNT)
            {
                GameSoundManager.instance.PlayOneShot(E_SOUND.SND_OTHER_PLAYER_OUT);
                GameDealer.instance.PlayerList[userInfo.nGameIndex].Reset();
            }
            else
            {
                print("userInfo.nGameIndex:" +userInfo.nGameIndex);
            }
        }
        userInfo.ReSet();
    }

    internal void SetReadyCounter(bool b)
    {
        if (b)
            m_ReadyCounter.SetTimer(5);
        else
            m_ReadyCounter.Close();
    }

    internal void Ready()
    {
        // The countdown is changed only while the result screen is active and the dealer is in
        // WAIT.
        if (ResultUIManager.instance.active)
        {
            if (GameDealer.instance.m_EPlayState == GameDealer.E_PLAYSTATE.WAIT)
            {
                // A 5 second countdown starts when more than one panel reports a joined user; with
                // only one, the counter is closed.
                SetReadyCounter(this.GetPlayerCount() > 1);
            }
        }
    }

    private int GetPlayerCount()
    {
        int n = 0;
        // Counts the four seat panels whose IsUserJoin is true.
        foreach (PlayerUIManager pm in m_PlayerUIManagers)
        {
            if (pm.IsUserJoin())
                n++;
        }
        return n;
    }

    internal void ReStartGame()
    {
        // Clears the last played pieces, the table, the turn timer and each seat panel's UI for a
        // new round.
        ResetLastPai();
        TableUIManager.instance.Reset();
        NumberPannel.instance.Reset();
        foreach (PlayerUIManager pm in m_PlayerUIManagers)
        {
            pm.ResetUI();
        }
    }



    
    public void OnClickQuickChatting()
    {
        ChattingUIManager.instance.Show();
    }

    GameObject Button_Chat;

    internal void EnableChatButton(bool b)
    {
        // Toggles the chat button object found in Awake.
        Button_Chat.SetActive(b);
    }
}
