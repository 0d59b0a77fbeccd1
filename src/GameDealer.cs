/*
 * Runs a four-seat game in which players play combinations of tiles, numbered 1 to 13 in the suits
 * SUN through CLOUD, until one player empties their hand; it builds the deck, deals, picks who
 * leads, passes turns around the table and settles the result. In single, tutorial, challenge and
 * demo games, PlayGame picks an Init method, then StartGame or the demo branch builds MasterPai
 * and calls Distribute. From there each turn travels as a SingGameEventArgs through
 * SendSingleGameEvent's delayed coroutine into HandleSingleGameEvent, which answers player reports
 * with SendTurnStart or SendFirstStart. Multiplayer builds no shuffled deck: MultyDistCard,
 * PlayerTurn, DropPaiNetWork and EndGameMulti apply what the server sends, indexing PlayerList by
 * server seat. PlayerList, MasterPai, AllHandPai, nextPlayer and jokbo are shared by all these
 * paths, so an Init method must run before dealing, and GameReset empties the tiles between games.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameDealer : MonoBehaviour
{
    private string TAG = "GameDealer";
    /// <summary>
    /// Every tile object in play, in deal order; Distribute hands out consecutive blocks of 13 from
    /// it, the end-game and last-play animations walk it, and GameReset empties it.
    /// </summary>
    private PaiList MasterPai = null;
    /// <summary>
    /// IsAllPass(Jokbo, ...) removes each played combination from this list, so it shrinks to the
    /// tiles nobody has dropped yet; in multiplayer InitAllHandPai refills it with its own Pai
    /// objects.
    /// </summary>
    private PaiList AllHandPai = null; //한번도 족보가 버려지지 않은패들(One Pass)을 체크하기위해서 존재.

    public GamePlayer PlayerUser = null;
    public GamePlayer PlayerLeft = null;
    public GamePlayer PlayerFront = null;
    public GamePlayer PlayerRight = null;

    public GameObject Piece = null;
    public GameObject Piece2 = null;
    public Texture[] m_Textures;
    public GameObject gradation;

    public GameObject m_Object;
    /// <summary>
    /// Tiles per hand: Distribute gives PlayerList[i] the block MasterPai[13*i] to
    /// MasterPai[13*i+12].
    /// </summary>
    int m_nMaxNumber = 13;
    /// <summary>
    /// Seats that Distribute deals to, so MasterPai must hold at least m_nUserNumber × m_nMaxNumber
    /// tiles before dealing.
    /// </summary>
    int m_nUserNumber = GD.DF_MAX_USER_COUNT;

    public List<GamePlayer> PlayerList = null;

    /// <summary>
    /// Index into GD.g_StageInfo for challenge play, set by StageInit and read again by
    /// ShuffleChallenge, so both use the same stage entry.
    /// </summary>
    public int m_StateNumber = 0;
    public StageInfo m_StageInfo = null;

    private float BotExitTime;
    private bool BotExitTimer = false;

    /// <summary>
    /// Combination most recently shown by UpdateLastPai.
    /// </summary>
    public Jokbo m_LastPai;
    /// <summary>
    /// Set outside this class; if it is true when PlayerTurn hands out a lead, SetFirst waits 4.5
    /// seconds before giving it. PlayGame and PlayerTurn clear it.
    /// </summary>
    internal bool AllPassFlag = false;

    /// <summary>
    /// Seat whose turn or lead comes next; Distribute and HandleSingleGameEvent write it, and
    /// SendTurnStart and SendFirstStart read it.
    /// </summary>
    private GamePlayer nextPlayer;
    /// <summary>
    /// Last non-pass combination of the round, passed in TURN_START so the next player knows what
    /// must be beaten.
    /// </summary>
    private Jokbo jokbo;

    /// <summary>
    /// In multiplayer, entering PLAY enables the reserve-exit button and any other state disables
    /// it; in other modes the setter only stores the value.
    /// </summary>
    public E_PLAYSTATE m_EPlayState
    {
        set
        {
            if (GD.g_GameType == E_GAME_TYPE.MULTY)
            {
                if (value == E_PLAYSTATE.PLAY)
                {
                    GameUIManager.instance.SetButtonExitReserve(true);
                }
                else
                {
                    GameUIManager.instance.SetButtonExitReserve(false);
                }
            }

            m_ePlayState = value;
        }

        get
        {
            return m_ePlayState;
        }
    }
    public enum E_PLAYSTATE : int
    {
        WAIT = 0,
        PLAY,
        WATCH,
        RESULT,
        EXITWAIT,
        EXITED
    };

    private E_PLAYSTATE m_ePlayState;

    private static GameDealer m_instance;
    /// <summary>
    /// Finds the scene's GameDealer on first access and caches it; while none exists it returns
    /// null and searches again on the next call.
    /// </summary>
    public static GameDealer instance
    {
        get
        {
            if ( null == m_instance)
            {
                m_instance = (GameDealer)GameObject.FindObjectOfType(typeof(GameDealer));
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Preloads 53 textures in suit blocks of 13: sun at 0–12, moon at 13–25, star at 26–38, cloud
    /// at 39–51, and an empty image at 52. For example, moon 5 lands at 13 + 4 = 17 from the path
    /// ending "moon05", since D2 pads to two digits.
    /// </summary>
    public void Awake()
    {
        m_Textures = new Texture[53];

        for (int i = 0; i < 13; i++)
        {
            m_Textures[i] = Resources.Load<Texture>("3DResource/Piece/Texture/sun/sun" + (string.Format("{0:D2}", i + 1)));
        }
        for (int i = 0; i < 13; i++)
        {            
            m_Textures[i + 13] = Resources.Load<Texture>("3DResource/Piece/Texture/moon/moon" + (string.Format("{0:D2}", i + 1)));
        }
        for (int i = 0; i < 13; i++)
        {
            m_Textures[i + 26] = Resources.Load<Texture>("3DResource/Piece/Texture/star/star" + (string.Format("{0:D2}", i + 1)));
        }
        for (int i = 0; i < 13; i++)
        {
            m_Textures[i + 39] = Resources.Load<Texture>("3DResource/Piece/Texture/cloud/cloud" + (string.Format("{0:D2}", i + 1)));
        }
        m_Textures[52] = Resources.Load<Texture>("Image/Common/Image/empty");
    }

    /// <summary>
    /// Resets the UI, builds the seats for the current game type, then starts the game in a way
    /// that depends on the mode; AllPassFlag is cleared last in every case.
    /// </summary>
    internal void PlayGame()
    {
        GameUIManager.instance.Reset();
        LastPaiUIManager.instance.Init();

        if (GD.g_GameType == E_GAME_TYPE.MULTY)
        {
            InitMultiGame();    
            GameUIManager.instance.EnableChatButton(true);
        }

        else if (GD.g_GameType == E_GAME_TYPE.DEMO)
        {
            InitDemoGame();
        }
        else
        {
            InitSingleGame();
            GameUIManager.instance.EnableChatButton(false);
        }

        // Set after the Init step, so in multiplayer the exit-reserve button starts disabled until
        // a server event moves the game to PLAY.
        m_EPlayState = E_PLAYSTATE.WAIT;

        if (GD.g_GameType == E_GAME_TYPE.MULTY)
        {
            m_StageInfo = new StageInfo();
            // Multiplayer takes its stake from the room's base money; dealing waits for the server
            // to call MultyDistCard.
            m_StageInfo.m_nBatiingPrice = (int)PlayRoomInfo.nBaseMoney;
            GameUIManager.instance.SetTilePrice((int)PlayRoomInfo.nBaseMoney);            
        }
        else if (GD.g_GameType == E_GAME_TYPE.DEMO)
        {
            // Demo games deal at once with no title sequence, and InitMasterPai shuffles because
            // the game type is not the tutorial.
            InitMasterPai();
            Distribute();
        }        
        else
        {
            // Single, tutorial and challenge games deal inside StartGame after its title sequence,
            // at least four seconds from now.
            StartCoroutine(instance.StartGame());
        }
        AllPassFlag = false;
    }
    /// <summary>
    /// Coroutine that sets up the stage and opponents, plays the title and camera sequence,
    /// switches to PLAY, and only then builds the deck and deals.
    /// </summary>
    public IEnumerator StartGame()
    {
        TutorialManager.instance.Init();

        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            TutorialStageInit();
        }
        else
        {
            StageInit();
        }

        GameUIManager.instance.ResetGameModeTitle(GD.g_GameType);
       // The three waits (2 + 1 + 1 seconds) give the title, camera move and slide-out time to
       // finish before play begins.
       yield return new WaitForSeconds(2.0f);

        CameraManager.instance.MoveStart(5.0f);
        ChattingUIManager.instance.AddStartSingleGame();

         yield return new WaitForSeconds(1.0f);

        GameUIManager.instance.SlideOutTitle(GD.g_GameType, 1.0f);

        yield return new WaitForSeconds(1.0f);

        m_EPlayState = E_PLAYSTATE.PLAY;

        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            TutorialManager.instance.Next();
            // Yields one frame at a time while a tutorial message is up, so the deal waits until
            // the player closes it.
            while (TutorialManager.instance.OnMessage())
            {
                yield return null;
            }
        }

        InitMasterPai();
        Distribute();

        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            // Gives the dealt tiles two seconds on screen before the next tutorial step.
            yield return new WaitForSeconds(2.0f);            
            TutorialManager.instance.Next();
        }
    }

    public void Update()
    {
        

    }


    /// <summary>
    /// Rebuilds the seat list and both tile lists, with the home seat as the local user and the
    /// other three seats as network players.
    /// </summary>
    public void InitMultiGame()
    {
        PlayerList = new List<GamePlayer>();
        MasterPai = new PaiList(this.m_Object);
        AllHandPai = new PaiList(this.m_Object);

        PlayerUser.InitPlayer(this, GamePlayer.E_TYPE.USER, GamePlayer.E_POSITION.HOME);
        PlayerLeft.InitPlayer(this, GamePlayer.E_TYPE.NETPLAYER, GamePlayer.E_POSITION.LEFT);
        PlayerFront.InitPlayer(this, GamePlayer.E_TYPE.NETPLAYER, GamePlayer.E_POSITION.FRONT);
        PlayerRight.InitPlayer(this, GamePlayer.E_TYPE.NETPLAYER, GamePlayer.E_POSITION.RIGHT);
        GD.LOG("InitMultyGame", PlayRoomInfo.GetInfoString());

        // Orders PlayerList by server seat: the user sits at index nMyIndex, and indexes
        // nMyIndex+1, +2, +3 (mod 4) hold Left, Front and Right. With nMyIndex 2 the list is
        // [Front, Right, User, Left]. Any other value leaves the list empty.
        switch (PlayRoomInfo.nMyIndex)
        {
            case 0:
                PlayerList.Add(PlayerUser);
                PlayerList.Add(PlayerLeft);
                PlayerList.Add(PlayerFront);
                PlayerList.Add(PlayerRight);
                break;
            case 1:
                PlayerList.Add(PlayerRight);
                PlayerList.Add(PlayerUser);
                PlayerList.Add(PlayerLeft);
                PlayerList.Add(PlayerFront);
                break;
            case 2:
                PlayerList.Add(PlayerFront);
                PlayerList.Add(PlayerRight);
                PlayerList.Add(PlayerUser);
                PlayerList.Add(PlayerLeft);
                break;
            case 3:
                PlayerList.Add(PlayerLeft);
                PlayerList.Add(PlayerFront);
                PlayerList.Add(PlayerRight);
                PlayerList.Add(PlayerUser);
                break;
        }
    }
    
    /// <summary>
    /// Builds fresh lists and seats the user at home with three AI opponents; PlayerList stays in
    /// seat order user, left, front, right.
    /// </summary>
    public void InitSingleGame()
    {
        PlayerList = new List<GamePlayer>();
        MasterPai = new PaiList(this.m_Object);
        AllHandPai = new PaiList(this.m_Object);

        PlayerUser.InitPlayer(this, GamePlayer.E_TYPE.USER, GamePlayer.E_POSITION.HOME);
        PlayerLeft.InitPlayer(this, GamePlayer.E_TYPE.AI, GamePlayer.E_POSITION.LEFT);
        PlayerFront.InitPlayer(this, GamePlayer.E_TYPE.AI, GamePlayer.E_POSITION.FRONT);
        PlayerRight.InitPlayer(this, GamePlayer.E_TYPE.AI, GamePlayer.E_POSITION.RIGHT);

        PlayerList.Add(PlayerUser);
        PlayerList.Add(PlayerLeft);
        PlayerList.Add(PlayerFront);
        PlayerList.Add(PlayerRight);
    }
    /// <summary>
    /// Same as the single game except the home seat is also AI, so GetUser finds no USER and
    /// returns null in demo play.
    /// </summary>
    public void InitDemoGame()
    {
        PlayerList = new List<GamePlayer>();
        MasterPai = new PaiList(this.m_Object);
        AllHandPai = new PaiList(this.m_Object);

        PlayerUser.InitPlayer(this, GamePlayer.E_TYPE.AI, GamePlayer.E_POSITION.HOME);
        PlayerLeft.InitPlayer(this, GamePlayer.E_TYPE.AI, GamePlayer.E_POSITION.LEFT);
        PlayerFront.InitPlayer(this, GamePlayer.E_TYPE.AI, GamePlayer.E_POSITION.FRONT);
        PlayerRight.InitPlayer(this, GamePlayer.E_TYPE.AI, GamePlayer.E_POSITION.RIGHT);

        PlayerList.Add(PlayerUser);
        PlayerList.Add(PlayerLeft);
        PlayerList.Add(PlayerFront);
        PlayerList.Add(PlayerRight);
    }
    /// <summary>
    /// Loads the tutorial stage at index 0, fixes the tile price at 100 and gives the user their
    /// account money and the three AI seats random profiles and money.
    /// </summary>
    internal void TutorialStageInit()
    {
        if (GD.g_StageInfo == null)
        {
            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
            return;
        }

        m_StageInfo = GD.g_StageInfo[0]; //튜토리얼 스테이지 인포 가져옵니다.
        GameUIManager.instance.SetTilePrice(100);        
        PlayerUser.SetInfo();
        PlayerUser.SetMoney(LoginInfo.GameMoney);

        int iInfoUser = 0;      //사람 1
        int iInfoLeft = 0;
        int iInfoFront = 0;
        long InfoMoney;
            
        // The do-while loops repeat until the three picks differ, so GD.g_AIInfo needs at least
        // three entries for them to end.
        iInfoUser  = UnityEngine.Random.Range(0,GD.g_AIInfo.Count);
        do{
            iInfoLeft  = UnityEngine.Random.Range(0,GD.g_AIInfo.Count);
        }while (iInfoUser == iInfoLeft);
        do{
            iInfoFront = UnityEngine.Random.Range(0,GD.g_AIInfo.Count);
        }while (iInfoUser == iInfoFront || iInfoLeft== iInfoFront);

        // The first pick goes to PlayerLeft, the second to PlayerFront and the third to
        // PlayerRight, whatever the variable names say.
        PlayerLeft.SetInfo(GD.g_AIInfo[iInfoUser]);
        // Spreads AI money around the stage's base: with m_nMoney 1000 and m_nMoney2 200, each
        // opponent gets roughly 800 to 1200.
        InfoMoney = m_StageInfo.m_nMoney+ UnityEngine.Random.Range(-m_StageInfo.m_nMoney2, m_StageInfo.m_nMoney2);        
        PlayerLeft.SetMoney(InfoMoney);
        PlayerFront.SetInfo(GD.g_AIInfo[iInfoLeft]);
        InfoMoney = m_StageInfo.m_nMoney + UnityEngine.Random.Range(-m_StageInfo.m_nMoney2, m_StageInfo.m_nMoney2);
        PlayerFront.SetMoney(InfoMoney);
        PlayerRight.SetInfo(GD.g_AIInfo[iInfoFront]);
        InfoMoney = m_StageInfo.m_nMoney + UnityEngine.Random.Range(-m_StageInfo.m_nMoney2, m_StageInfo.m_nMoney2);
        PlayerRight.SetMoney(InfoMoney);
    }
    internal void StageInit()
    {
        if (GD.g_StageInfo == null)
        {
            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
            return;
        }

        // Stage 0 is the tutorial, so challenge stages start at 1; with DestroyCount 2 this loads
        // GD.g_StageInfo[3].
        m_StateNumber = SingleModeInfo.DestroyCount + 1;
        m_StageInfo = GD.g_StageInfo[m_StateNumber];
        GameUIManager.instance.SetTilePrice(m_StageInfo.m_nBatiingPrice);

        PlayerUser.SetInfo();
        PlayerUser.SetMoney(LoginInfo.GameMoney);

        int iInfoUser = 0;      //사람 1
        int iInfoLeft = 0;
        int iInfoFront = 0;
        long InfoMoney;

        iInfoUser = UnityEngine.Random.Range(0, GD.g_AIInfo.Count);
        do
        {
            iInfoLeft = UnityEngine.Random.Range(0, GD.g_AIInfo.Count);
        } while (iInfoUser == iInfoLeft);
        do
        {
            iInfoFront = UnityEngine.Random.Range(0, GD.g_AIInfo.Count);
        } while (iInfoUser == iInfoFront || iInfoLeft == iInfoFront);

        PlayerLeft.SetInfo(GD.g_AIInfo[iInfoUser]);
        InfoMoney = m_StageInfo.m_nMoney + UnityEngine.Random.Range(-m_StageInfo.m_nMoney2, m_StageInfo.m_nMoney2);
        PlayerLeft.SetMoney(InfoMoney);
        PlayerFront.SetInfo(GD.g_AIInfo[iInfoLeft]);
        InfoMoney = m_StageInfo.m_nMoney + UnityEngine.Random.Range(-m_StageInfo.m_nMoney2, m_StageInfo.m_nMoney2);
        PlayerFront.SetMoney(InfoMoney);
        PlayerRight.SetInfo(GD.g_AIInfo[iInfoFront]);
        InfoMoney = m_StageInfo.m_nMoney + UnityEngine.Random.Range(-m_StageInfo.m_nMoney2, m_StageInfo.m_nMoney2);
        PlayerRight.SetMoney(InfoMoney);
    }

    /// <summary>
    /// The tutorial gets its fixed deck; every other mode gets a shuffled one.
    /// </summary>
    public void InitMasterPai()
    {
        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            TutorialMasterPai();
        }
        else
        {
            InitMasterPai(true);
        }
    }
    /// <summary>
    /// Appends a fixed order of tiles that Distribute deals in blocks of 13 after the seat sort;
    /// the block from 1 SUN through 13 CLOUD goes to PlayerList[0] and holds 3 CLOUD, so that seat
    /// leads. It does not clear the lists, so it relies on an Init method having just created them.
    /// </summary>
    private void TutorialMasterPai()
    {
        TutorialPaiAdd(1,E_MUNI.SUN);
        TutorialPaiAdd(3,E_MUNI.CLOUD);
        TutorialPaiAdd(4,E_MUNI.STAR);
        TutorialPaiAdd(5,E_MUNI.STAR);
        TutorialPaiAdd(6,E_MUNI.STAR);
        TutorialPaiAdd(7,E_MUNI.STAR);
        TutorialPaiAdd(8,E_MUNI.STAR);

        TutorialPaiAdd(7,E_MUNI.CLOUD);
        TutorialPaiAdd(7,E_MUNI.MOON);
        TutorialPaiAdd(7,E_MUNI.SUN);
        TutorialPaiAdd(11,E_MUNI.MOON);
        TutorialPaiAdd(11,E_MUNI.SUN);
        TutorialPaiAdd(13,E_MUNI.CLOUD);
        TutorialPaiAdd(1,E_MUNI.CLOUD);

        TutorialPaiAdd(1,E_MUNI.STAR);
        TutorialPaiAdd(2,E_MUNI.SUN);
        TutorialPaiAdd(3,E_MUNI.MOON);
        TutorialPaiAdd(3,E_MUNI.SUN);
        TutorialPaiAdd(3,E_MUNI.STAR);
        TutorialPaiAdd(8,E_MUNI.SUN);
        TutorialPaiAdd(9,E_MUNI.SUN);
        TutorialPaiAdd(10,E_MUNI.SUN);
        TutorialPaiAdd(11,E_MUNI.CLOUD);
        TutorialPaiAdd(12,E_MUNI.STAR);
        TutorialPaiAdd(12,E_MUNI.MOON);
        TutorialPaiAdd(13,E_MUNI.SUN);

        TutorialPaiAdd(2,E_MUNI.STAR);
        TutorialPaiAdd(2,E_MUNI.CLOUD);
        TutorialPaiAdd(4,E_MUNI.CLOUD);
        TutorialPaiAdd(5,E_MUNI.CLOUD);
        TutorialPaiAdd(6,E_MUNI.MOON);
        TutorialPaiAdd(6,E_MUNI.CLOUD);
        
        TutorialPaiAdd(8,E_MUNI.MOON);
        TutorialPaiAdd(8,E_MUNI.CLOUD);
        TutorialPaiAdd(9,E_MUNI.MOON);
        TutorialPaiAdd(9,E_MUNI.STAR);
        TutorialPaiAdd(9,E_MUNI.CLOUD);
        TutorialPaiAdd(11,E_MUNI.STAR);

        TutorialPaiAdd(12,E_MUNI.CLOUD);
        TutorialPaiAdd(1,E_MUNI.MOON);
        TutorialPaiAdd(2,E_MUNI.MOON);
        TutorialPaiAdd(4,E_MUNI.SUN);
        TutorialPaiAdd(4,E_MUNI.MOON);
        TutorialPaiAdd(5,E_MUNI.SUN);

        TutorialPaiAdd(5,E_MUNI.MOON);
        TutorialPaiAdd(6,E_MUNI.SUN);
        TutorialPaiAdd(10,E_MUNI.CLOUD);
        TutorialPaiAdd(10,E_MUNI.MOON);
        TutorialPaiAdd(10,E_MUNI.STAR);

        TutorialPaiAdd(12,E_MUNI.SUN);
        TutorialPaiAdd(13,E_MUNI.MOON);
        TutorialPaiAdd(13,E_MUNI.STAR);
    }
    /// <summary>
    /// Builds one tile, parents its piece to the dealer, and puts the same object into both
    /// MasterPai and AllHandPai.
    /// </summary>
    private void TutorialPaiAdd(int num, E_MUNI e_MUNI)
    {
        Pai p = new Pai(num, e_MUNI, true);
        p.m_Piece.transform.parent = this.transform;
        MasterPai.Add(p);
        AllHandPai.Add(p);
    }
    /// <summary>
    /// Creates one tile for each number 1 to 13 in each suit from SUN to CLOUD; with isSuffle each
    /// tile is inserted at a random slot, which shuffles the deck as it is built.
    /// </summary>
    public void InitMasterPai(bool isSuffle)
    {
        MasterPai.Clear();
        AllHandPai.Clear();
        for (int i = 1; i <= 13; i++)
        {
            for (E_MUNI j = E_MUNI.SUN; j <= E_MUNI.CLOUD; j++)
            {
                Pai p = new Pai(i, j, true);
                p.m_Piece.transform.parent = this.transform;
                if (isSuffle)
                {
                    // The int Range excludes its upper bound, so Count + 1 allows any slot from
                    // the front up to the end. On an empty list the only slot is 0.
                    int rand = UnityEngine.Random.Range(0, MasterPai.Count + 1);
                    MasterPai.Insert(rand, p);
                }
                else
                {
                    MasterPai.Add(p);
                }
                // AllHandPai keeps generation order and shares the tile objects with MasterPai.
                AllHandPai.Add(p);
            }
        }
    }

    /// <summary>
    /// Refills AllHandPai with one of every tile, built with false as the third argument,
    /// independent of what MasterPai holds.
    /// </summary>
    private void InitAllHandPai()
    {
        AllHandPai.Clear();
        for (int i = 1; i <= 13; i++)
        {
            for (E_MUNI j = E_MUNI.SUN; j <= E_MUNI.CLOUD; j++)
            {
                Pai p = new Pai(i, j, false);
                AllHandPai.Add(p);
            }
        }
    }

    /// <summary>
    /// Resets all seats, prepares the deck for the mode, deals 13 tiles per seat in seat order,
    /// then schedules the opening lead 1.5 seconds later.
    /// </summary>
    public void Distribute()
    {        
        PlayerUser.ReSet();
        PlayerLeft.ReSet();
        PlayerFront.ReSet();
        PlayerRight.ReSet();

        // Challenge games rearrange the already shuffled deck to suit the stage's options before
        // dealing.
        if (GD.g_GameType == E_GAME_TYPE.SINGLE_CHALLENGE)
        {
            ShuffleChallenge();
        }
        else
        {
            // All other modes read stage entry 0 here, replacing any stage StageInit loaded.
            m_StageInfo = GD.g_StageInfo[0]; //튜토리얼 스테이지 인포 가져옵니다.
        }

        // A replay comes here with PlayerList still in rank order; the seats are put back first.
        PlayerList.Sort(delegate(GamePlayer a, GamePlayer b) { return a.m_ePosition.CompareTo(b.m_ePosition); });
        // For example, seat index 2 gets MasterPai[26] to MasterPai[38].
        for (int i = 0; i < m_nUserNumber; i++)
        {
            for (int j = 0; j < m_nMaxNumber; j++)
            {
                PlayerList[i].AddPai(MasterPai[j + m_nMaxNumber * i]);
            }
        }
        
        PlayerUser.DistributeDone();
        PlayerLeft.DistributeDone();
        PlayerFront.DistributeDone();
        PlayerRight.DistributeDone();

        // The holder of 3 CLOUD leads the first round.
        nextPlayer = FindFirstUser();
         // Invoke finds SendFirstStart by its name string, so renaming that method stops the
         // opening lead without a compile error.
         Invoke("SendFirstStart",1.5f);
    }

    /// <summary>
    /// Rearranges the shuffled MasterPai for the current challenge stage: positive options pull
    /// chosen tiles and sets to the front of the deck, in the order listed, and start counts how
    /// many front slots are taken. The negative options then act on the slots from start up to 12,
    /// and the part from start onward is reshuffled.
    /// </summary>
    private void ShuffleChallenge()
    {
        if (GD.g_StageInfo == null) return;

        m_StageInfo = GD.g_StageInfo[m_StateNumber];
        int start = 0;

        int count = PlayerUser.m_HandPai.Count;
        
        foreach (POSITIVE_OPTION option in m_StageInfo.m_Positives)
        {
            int index;
            Pai pai;

            switch (option)
            {
                case POSITIVE_OPTION.N3:
                    // The search begins at start, so tiles already pulled to the front by an
                    // earlier option are never taken again.
                    index = MasterPai.FindIndex(start, delegate(Pai x) { return x.m_nNumber == 3 && x.m_eMuni == E_MUNI.CLOUD;});
                    if (index != -1)
                    {
                        pai = MasterPai[index];
                        MasterPai.Remove(pai);
                        // Removing at index ≥ start and inserting at start leaves the earlier
                        // front slots where they are.
                        MasterPai.Insert(start, pai);
                        start++;
                    }
                    else
                    {
                        GD.E_LOG( TAG, "구름3 패를 못찻음");
                    }
                    break;
                case POSITIVE_OPTION.N2:
                    index = MasterPai.FindIndex(start, delegate(Pai x) { return x.m_nNumber == 2; });
                    if (index != -1)
                    {
                        pai = MasterPai[index];
                        MasterPai.Remove(pai);
                        MasterPai.Insert(start, pai);
                        start++;
                    }
                    else
                    {
                        GD.E_LOG(TAG, "2 패를 못찻음");
                    }
                    break;
                case POSITIVE_OPTION.D:
                    // The helpers return how many tiles they moved, or 0 when no matching set
                    // exists, so start only advances on success.
                    start += ShuffleNumber(start, 2);
                    break;                
                case POSITIVE_OPTION.T:
                    start += ShuffleNumber(start, 3);
                    break;
                case POSITIVE_OPTION.F:
                    start += ShuffleNumber(start, 4);
                    break;
                // Pulls a triple first, then looks for a pair beyond it.
                case POSITIVE_OPTION.FH:
                    start += ShuffleNumber(start, 3);
                    start += ShuffleNumber(start, 2);
                    break;
                case POSITIVE_OPTION.S:
                case POSITIVE_OPTION.FL:
                case POSITIVE_OPTION.SF:
                    start += ShuffleSF(start, option);
                    break;
            }
        }

        bool NoN2 = false;
        bool NoN3 = false;

        foreach (NEGATIVE_OPTION option in m_StageInfo.m_Negatives)
        {
            switch (option)
            {
                case NEGATIVE_OPTION.N2:
                    NoN2 = true;
                    break;
                case NEGATIVE_OPTION.N3:
                    NoN3 = true;
                    break;            
            }
        }

        // A matching tile is moved to the end and i steps back, so the tile that shifted into slot
        // i is checked as well.
        for (int i = start; i<13;i++)
        {
            if (NoN2 && MasterPai[i].m_nNumber == 2)
            {
                Pai pai = MasterPai[i];
                MasterPai.Remove(pai);
                MasterPai.Add(pai);  //맨 뒤로 보냅니다.
                i --;
            }
            else if (NoN3 && MasterPai[i].m_nNumber == 3 && MasterPai[i].m_eMuni == E_MUNI.CLOUD)
            {
                Pai pai = MasterPai[i];
                MasterPai.Remove(pai);
                MasterPai.Add(pai);  //맨 뒤로 보냅니다.
                i--;
            }
        }

        // Tiles before start stay as placed; everything from start onward is reshuffled.
        ShuffleRandom(start);

    }
    /// <summary>
    /// Shuffles MasterPai from start to the end: each slot i takes a random tile from i to the end,
    /// so every tile in that range can end up in any of its slots.
    /// </summary>
    private void ShuffleRandom(int start)
    {
        for (int i = start; i < MasterPai.Count; i++)
        {
            int rand = UnityEngine.Random.Range(i, MasterPai.Count);
            Pai pai = MasterPai[rand];
            MasterPai.Remove(pai);
            MasterPai.Insert(i, pai);
        }
    }
    /// <summary>
    /// Tries each tile from start as the lowest card of a five-tile straight, flush or straight
    /// flush, moves the first set found to the slots from start to start+4 and returns 5, or
    /// returns 0 if none is found.
    /// </summary>
    private int ShuffleSF(int start, POSITIVE_OPTION po)
    {
        Pai[] pArr = new Pai[5];
        GD.LOG(TAG, "ShuffleNumber");

        for (int i = start; i < MasterPai.Count; i++)
        {
            pArr[0] = MasterPai[i];
            // Only numbers up to 10 can start a set, because a straight must fit within 13 after
            // one wrap.
            if (pArr[0].m_nNumber > 10) continue;

            if (ShuffleSF2(i + 1, po, pArr))
            {
                for (int j = 0; j < 5; j++)
                {
                    MasterPai.Remove(pArr[j]);
                    MasterPai.Insert(start + j, pArr[j]);
                    GD.LOG(TAG, pArr[j].GetInfo());
                }
                return 5;
            }
        }
        GD.E_LOG(TAG,"패를 못찻음");
        return 0;
    }
    /// <summary>
    /// Fills pArr[1..4] from index onward. For straights, the wanted numbers are pArr[0]'s number
    /// plus 1 to 4, with 14 wrapping to 1; a base of 10 therefore asks for 11, 12, 13 and 1. It
    /// fails as soon as one tile is missing.
    /// </summary>
    private bool ShuffleSF2(int index, POSITIVE_OPTION po, Pai[] pArr)
    {
        for (int i = 1; i < 5; i++)
        {
            int number = pArr[0].m_nNumber + i;
            if (number > 13)
            {
                number -= 13;
            }
            int found = -1;
            switch (po)
            {
                case POSITIVE_OPTION.FL:                    
                    // Flush tiles only share the suit, so index moves past each find to avoid
                    // taking the same tile twice.
                    found = MasterPai.FindIndex(index, delegate(Pai x) { return x.m_eMuni == pArr[0].m_eMuni; });
                    index = found + 1;
                    break;
                case POSITIVE_OPTION.S:
                    // Straight and straight-flush searches all start at the same index; the wanted
                    // numbers differ, so the same tile can't be found twice.
                    found = MasterPai.FindIndex(index, delegate(Pai x) { return x.m_nNumber == number; });
                    break;
                case POSITIVE_OPTION.SF:
                    found = MasterPai.FindIndex(index, delegate(Pai x) { return x.m_nNumber == number && x.m_eMuni == pArr[0].m_eMuni; });
                    break;
            }
            if (found != -1)
            {
                pArr[i] = MasterPai[found];
            }
            else
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Finds the first group of numbers tiles sharing one number whose first tile is at or after
    /// start, and moves it to the front. For example, with start 0, numbers 3 and a deck 5a, 9b,
    /// 5c, 2d, 5e it yields 5a, 5c, 5e, 9b, 2d and returns 3.
    /// </summary>
    private int ShuffleNumber(int start, int numbers)
    {
        Pai[] pArr = new Pai[numbers];
        GD.LOG(TAG, "ShuffleNumber");

        for (int i = start; i < MasterPai.Count; i++)
        {
            pArr[0] = MasterPai[i];

            if (ShuffleNumber2(i + 1, numbers, pArr))
            {
                // Each pArr[j] still sits at or after start+j, because the earlier tiles were
                // placed before it, so removing it never shifts a tile already placed.
                for (int j = 0; j < numbers; j++)
                {
                    MasterPai.Remove(pArr[j]);
                    MasterPai.Insert(start + j, pArr[j]);
                    GD.LOG(TAG, pArr[j].GetInfo());
                }
                return numbers;
            }
        }
       GD.E_LOG(TAG,"패를 못찻음");
        return 0;
    }
    /// <summary>
    /// Collects numbers−1 more tiles with pArr[0]'s number, each searched after the previous find,
    /// and fails if the deck runs out first.
    /// </summary>
    private bool ShuffleNumber2(int index, int numbers, Pai[] pArr)
    {        
        for (int i = 1; i < numbers; i++)
        {
            int found = MasterPai.FindIndex(index, delegate(Pai x) { return x.m_nNumber == pArr[0].m_nNumber; });
            if (found != -1)
            {
                pArr[i] = MasterPai[found];
                index = found+1;
            }
            else
            {
                return false;
            }
        }
        return true;
    }


    private void SetAllState(GamePlayer.E_STATE e_STATE)
    {
        PlayerUser.SetState(e_STATE);
        PlayerLeft.SetState(e_STATE);
        PlayerFront.SetState(e_STATE);
        PlayerRight.SetState(e_STATE);
    }
    /// <summary>
    /// Returns the first seat in PlayerList whose hand holds 3 CLOUD, or null if no hand does.
    /// </summary>
    private GamePlayer FindFirstUser()
    {
        foreach (GamePlayer p in PlayerList)
        {
            if (p.m_HandPai.ContainsPai(3, E_MUNI.CLOUD))
            {            
                GD.LOG(TAG, p.m_ID + "has CLOUD,3");
                return p;
            }
        }
        GD.LOG(TAG, "Error no Find CLOUD,3");
        return null;
    }
    /// <summary>
    /// Every local game event goes through this coroutine, so it is handled after delayTime, and in
    /// the tutorial only after any open message closes.
    /// </summary>
    public void SendSingleGameEvent(UnityEngine.Object sender, SingGameEventArgs e, float delayTime)
    {
        StartCoroutine(CoroutineSendSingleGameEvent(sender, e, delayTime));
    }
    IEnumerator CoroutineSendSingleGameEvent(UnityEngine.Object sender, SingGameEventArgs e, float delayTime)
    {
        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            while (TutorialManager.instance.OnMessage())
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(delayTime);

        // Only dealer-to-player events come from the dealer; every other event type must have a
        // GamePlayer as sender, or the cast throws.
        if (e.eTYPE == SingGameEventArgs.E_TYPE.D_P || e.eTYPE == SingGameEventArgs.E_TYPE.D_PS)
        {
            GD.LOG(TAG, "Dealer Send EVENT = " + e.eId);
        }
        else
        {
            GamePlayer player = (GamePlayer)sender;
            GD.LOG(TAG, player.m_ID + "Send EVENT = " + e.eId);
        }
        // Appends the send time to the event's message before it is handled.
        e.Message += string.Format("Time = {0}", DateTime.Now.ToString());
        
        GD.LOG(TAG, sender.ToString());
        GD.LOG(TAG, e.ToString());
        HandleSingleGameEvent(sender, e);
    }

    /// <summary>
    /// Player reports (P_D) advance the game. D_PS events are broadcast to every seat in
    /// PlayerList, and D_P events go only to e.m_Player.
    /// </summary>
    void HandleSingleGameEvent(object sender, SingGameEventArgs e)
    {
        if (e.eTYPE == SingGameEventArgs.E_TYPE.P_D)        //Player To Dealer
        {
            switch (e.eId)
            {
                case SingGameEventArgs.E_ID.TURN_DONE:
                    GD.LOG(TAG, "Received EVENT = " + e.eId);

                    // A real play that leaves exactly one tile in hand triggers the one-tile sound
                    // and music.
                    if (((GamePlayer)sender).m_HandPai.Count == 1 && e.m_Jokbo.m_eType != Jokbo.E_TYPE.NONE)
                    {
                        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_ONE_TILE);
                        BGMManager.instance.SetOnePai();
                    }


                    // The empty-hand check comes before the rotation, so a winning play ends the
                    // game and no further turn is started.
                    if (IsGameEnd((GamePlayer)sender))
                    {
                        if (GD.g_GameType == E_GAME_TYPE.DEMO)
                        {
                            EndDemoGame();
                        }
                        else
                        {
                            EndGame((GamePlayer)sender);
                        }
                        break;
                    }
                    nextPlayer = GetNextPlayer((GamePlayer)sender);
                    // IsAllPass counts the three seats other than nextPlayer in PASSED. For
                    // example, if Left played and Front, Right and User passed, then after User's
                    // report next is Left, all three others have passed, and Left leads a fresh
                    // round.
                    if (IsAllPass(nextPlayer))
                    {
                        SendFirstStart();
                    }
                    else
                    {
                        // A pass carries a NONE play and leaves jokbo unchanged. The next
                        // player still has to beat the last real play.
                        if (e.m_Jokbo != null && e.m_Jokbo.m_eType != Jokbo.E_TYPE.NONE)
                        {
                            jokbo = e.m_Jokbo;
                        }
                        SendTurnStart();
                    }
                    break;
                case SingGameEventArgs.E_ID.TURN_DONE_ALLPASS:
                    GD.LOG(TAG, "Received EVENT = " + e.eId);

                    if (((GamePlayer)sender).m_HandPai.Count == 1 && e.m_Jokbo.m_eType != Jokbo.E_TYPE.NONE)
                    {
                        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_ONE_TILE);
                        BGMManager.instance.SetOnePai();
                    }
                    if (IsGameEnd((GamePlayer)sender))
                    {
                        if (GD.g_GameType == E_GAME_TYPE.DEMO)
                        {
                            EndDemoGame();
                        }
                        else
                        {
                            EndGame((GamePlayer)sender);
                        }
                        break;
                    }
                    // After an unbeatable play the sender keeps the lead and starts a fresh round
                    // at once, without the rotation.
                    nextPlayer = (GamePlayer)sender;
                    SendFirstStart();                  
                    break;
                default:
                    GD.LOG(TAG, "Received EVENT = " + e.eId);

                    break;
            }
        }
        else if (e.eTYPE == SingGameEventArgs.E_TYPE.D_PS)
        {
            foreach (GamePlayer p in PlayerList)
            {
                p.HandleSingleGameEvent(sender, e);
            }
        }
        else if (e.eTYPE == SingGameEventArgs.E_TYPE.D_P)
        {
            e.m_Player.HandleSingleGameEvent(sender, e);
        }
    }


    /// <summary>
    /// A demo end only plays the tile animation; there is no scoring, sound or server report.
    /// </summary>
    private void EndDemoGame()
    {
        GD.LOG(TAG, "EndDemoGame");
        EndGameAnimation();
    }
    /// <summary>
    /// Ends a local game: it plays the win or lose sound, sends GAME_END to the players, ranks and
    /// scores all seats, and reports challenge or tutorial results to the server.
    /// </summary>
    private void EndGame(GamePlayer winner)
    {
        GD.LOG(TAG, "Game End");
        m_EPlayState = E_PLAYSTATE.RESULT;

        if (winner.m_eType == GamePlayer.E_TYPE.USER)
        {
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_WIN);
        }
        else
        {
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_LOSE);
        }

        SingGameEventArgs gameEnd = new SingGameEventArgs(SingGameEventArgs.E_ID.GAME_END);
        gameEnd.m_Player = winner;
        // Sent with a 1.5 second delay through the coroutine, so the players handle GAME_END after
        // the scoring and reporting below have already run.
        SendSingleGameEvent(this, gameEnd, 1.5f); //Send Event
        
        EndGameAnimation();

        BGMManager.instance.SetGameBGM();
        
        // Must run before the reporting code reads the user's m_Rank and m_PlusMoney.
        CalculateResult();  //점수계산

        SingleModeInfo.nGameCount++;

        short isSingleChallengeWin = 0;
        short isPracticeModeWin = 0;

        if (GD.g_GameType == E_GAME_TYPE.SINGLE_CHALLENGE)
        {
            if (winner.m_eType == GamePlayer.E_TYPE.USER)
            {
                // Counts a cleared stage, so the next StageInit loads the following stage.
                SingleModeInfo.DestroyCount++;
                isSingleChallengeWin = 1; //승리
            }
            else
            {
                isSingleChallengeWin = 0; //패배
            }
            LoginInfo.GameMoney += instance.GetUser().m_GamePlayerInfo.m_PlusMoney;
            // m_Rank is 0-based, so 1 is added to report first place as 1.
            CSR_LP_SINGLE_MODE_UPDATE.Set(SingleModeInfo.nGameCount, 
                instance.GetUser().m_GamePlayerInfo.m_Rank + 1,
                isPracticeModeWin,
                isSingleChallengeWin,
                instance.GetUser().m_GamePlayerInfo.m_PlusMoney);
            SocketManager.SendPacket(COMM_MSG.CSN_LP_SINGLE_MODE_UPDATE);
        }
        else if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
        {
            // The tutorial always reports a practice win.
            isPracticeModeWin = 1;//승리 허나 튜토리얼시 상대방이 강제로 승리한다.
            COMMON_PACKET.Set(isPracticeModeWin);
            SocketManager.SendPacket(COMM_MSG.CSR_LP_PRACTICE_MODE_UPDATE);
        }
    }
    /// <summary>
    /// Queues the end-game animation on every tile in MasterPai.
    /// </summary>
    private void EndGameAnimation()
    {
        foreach (Pai p in MasterPai)
        {
            p.GetPiece().AddEndGameAnimation();
        }
    }
    /// <summary>
    /// Runs in three passes: each seat scores itself, the list is sorted and ranks are assigned,
    /// then each seat runs CalculateResult2, which may depend on the ranks.
    /// </summary>
    private void CalculateResult()
    {
        foreach (GamePlayer p in PlayerList)
        {
            p.CalculateResult();
        }
        // From here PlayerList is in rank order, not seat order. Code that indexes it by seat,
        // like MultyDistCard, only works again after an Init method rebuilds the list (Distribute
        // sorts it back).
        PlayerList.Sort(new GamePlayer.PlayerComparerRank());
        // Rank is the sorted index, and an earlier entry with the same score is pushed to the
        // later index. If entries 1 and 2 tie, both end with rank 2; if entries 1, 2 and 3 tie,
        // all three end with rank 3.
        for (int i = 0; i < PlayerList.Count; i++)
        {
            PlayerList[i].m_GamePlayerInfo.m_Rank = i;
            for (int j = 1; j < i; j++)
            {
                if (PlayerList[i].m_GamePlayerInfo.m_PaiScore == PlayerList[j].m_GamePlayerInfo.m_PaiScore)
                {
                    PlayerList[j].m_GamePlayerInfo.m_Rank = i;
                }
            }
        }
        foreach (GamePlayer p in PlayerList)
        {
            p.CalculateResult2();
        }
    }
    /// <summary>
    /// A seat wins when its hand is empty.
    /// </summary>
    private bool IsGameEnd(GamePlayer player)
    {
        if (player.m_HandPai.Count == 0)
        {
            GD.LOG(TAG, "winner is" + player.m_ID);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when at least three of the four fixed seats, not counting player, are in PASSED, which
    /// means everyone else at the table passed.
    /// </summary>
    private bool IsAllPass(GamePlayer player)
    {
        int count = 0;
        if (PlayerUser != player)
        {
            if (PlayerUser.GetState() == GamePlayer.E_STATE.PASSED)
            {
                count++;
            }
        }
        if (PlayerLeft != player)
        {
            if (PlayerLeft.GetState() == GamePlayer.E_STATE.PASSED)
            {
                count++;
            }
        }
        if (PlayerFront != player)
        {
            if (PlayerFront.GetState() == GamePlayer.E_STATE.PASSED)
            {
                count++;
            }
        }
        if (PlayerRight != player)
        {
            if (PlayerRight.GetState() == GamePlayer.E_STATE.PASSED)
            {
                count++;
            }
        }

        if (count >= 3)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Announces nextPlayer's turn with the combination to beat, and sets a 14.9-second timer.
    /// </summary>
    void SendTurnStart()
    {
        if (GameUIManager.instance != null)
        {
            GameUIManager.instance.SetTurn(nextPlayer.m_ePosition);
        }

        SingGameEventArgs turnStart = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_START);
        turnStart.m_Player = nextPlayer;
        turnStart.m_Jokbo = jokbo;
        SendSingleGameEvent(this, turnStart, 0f);

        NumberPannel.instance.SetTimer(14.9f);
    }
    /// <summary>
    /// Starts a fresh round led by nextPlayer. Every seat is put back to WAITING first, so no seat
    /// counts as PASSED for IsAllPass when the new round starts. A lead gets 19.9 seconds, longer
    /// than a normal turn.
    /// </summary>
    void SendFirstStart()
    {
        GD.LOG(TAG,"SendFirstStart");
        SetAllState(GamePlayer.E_STATE.WAITING);

        if (GameUIManager.instance != null)
        {
            GameUIManager.instance.SetFirst(nextPlayer.m_ePosition);
        }

        SingGameEventArgs firstStart = new SingGameEventArgs(SingGameEventArgs.E_ID.FIRST_START);
        firstStart.m_Player = nextPlayer;
        SendSingleGameEvent(this, firstStart, 0f);

        NumberPannel.instance.SetTimer(19.9f);
    }

    /// <summary>
    /// Turn order is User, Left, Front, Right, then back to User; a player that is not one of the
    /// four seats gets null.
    /// </summary>
    private GamePlayer GetNextPlayer(GamePlayer player)
    {
        if (PlayerUser == player)
        {
            return PlayerLeft;
        }
        if (PlayerLeft == player)
        {
            return PlayerFront;
        }
        if (PlayerFront == player)
        {
            return PlayerRight;
        }
        if (PlayerRight == player)
        {
            return PlayerUser;
        }
        GD.E_LOG(TAG, "플레이어가 잘못되었음.");
        return null;
    }


    /// <summary>
    /// The WOOD and STONE tile themes use the Piece2 prefab; all other themes use Piece.
    /// </summary>
    public GameObject GetPieceObj()
    {
        if (GD.g_eTileThema == E_TILE_TYPE.WOOD || GD.g_eTileThema == E_TILE_TYPE.STONE )
        {
            return Piece2;
        }
        return Piece;
    }

    /// <summary>
    /// Loads a tile's face texture by suit folder and two-digit number. For example, moon 7 loads
    /// ".../Texture/moon/moon07", with NewPiece inserted before the suit folder for new-style
    /// pieces. Any suit other than sun, moon or star maps to cloud.
    /// </summary>
    public Texture GetPieceTexture(Pai p)
    {
        string category;
        switch (p.m_eMuni)
        {
            case E_MUNI.SUN:
                category = "sun";
                break;
            case E_MUNI.MOON:
                category = "moon";
                break;
            case E_MUNI.STAR:
                category = "star";
                break;
            default:
                category = "cloud";
                break;
        }

        string numcategory = p.m_nNumber.ToString("D2");

        if(p.GetPiece().m_bNewPieceType)
        {
            return Resources.Load<Texture>(string.Format("3DResource/Piece/Texture/NewPiece/{0}/{0}{1}", category, numcategory));

        }
        else
        {
            return Resources.Load<Texture>(string.Format("3DResource/Piece/Texture/{0}/{0}{1}", category, numcategory));
        }
    }
    /// <summary>
    /// Every tile is first set back to NORMAL and then the tiles of jokbo are marked LAST_DROP.
    /// This order clears the previous highlight before the new one is drawn.
    /// </summary>
    public void UpdateLastPai(Jokbo jokbo)
    {
        m_LastPai = jokbo;
        foreach (Pai pai in MasterPai)
        {
            Piece piece = pai.GetPiece();
            PieceAnimation part = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
            part.SetPiceState(PieceAnimation.E_PIECE_STATE.NORMAL);

            piece.AddAmimation(part);
        }
        foreach (Pai pai in jokbo)
        {
            // The lookup goes through MasterPai so the animation reaches the tile objects on the
            // table, not the Pai instances inside jokbo.
            Piece piece = MasterPai.Get(pai).GetPiece();
            PieceAnimation part = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
            part.SetPiceState(PieceAnimation.E_PIECE_STATE.LAST_DROP);

            piece.AddAmimation(part);
        }
    }
    /// <summary>
    /// The game type is saved before it is set to NO_PLAY, because it decides which mode packet
    /// goes back to the server after the reset.
    /// </summary>
    public void ExitGame()
    {
        E_GAME_TYPE prevGameType = GD.g_GameType;
        GD.g_GameType = E_GAME_TYPE.NO_PLAY;
        StopAllCoroutines();

        instance.GameReset();
        GameUIManager.instance.m_ReadyCounter.Reset();
        StateManager.instance.SetMainState(true);
        CameraManager.instance.SetGame(false);
        if (prevGameType == E_GAME_TYPE.MULTY) SocketManager.SendMultyGameMode();
        else SocketManager.SendSingleGameMode();
    }
    /// <summary>
    /// Stops this dealer's coroutines, including pending events and deals, empties MasterPai and
    /// resets every seat. PlayerList must already exist from an Init method.
    /// </summary>
    public void GameReset()
    {
        StopAllCoroutines();
        if (MasterPai != null)
        {
            MasterPai.RemoveRange(0, MasterPai.Count);
        }
        foreach (GamePlayer gp in PlayerList)
        {
            gp.ReSet();
        }

        TableUIManager.instance.Reset();
        NumberPannel.instance.Reset();

    }

    /// <summary>
    /// Returns the seat typed USER, or null when there is none, as in demo play.
    /// </summary>
    internal GamePlayer GetUser()
    {
        foreach (GamePlayer p in PlayerList)
        {
            if (p.m_eType == GamePlayer.E_TYPE.USER)
            {
                return p;
            }
        }
        return null;
    }


    /// <summary>
    /// Only local games forward a timeout to the user's seat; in multiplayer the server drives
    /// turns.
    /// </summary>
    internal void TimeOver()
    {
        if (GD.g_GameType != E_GAME_TYPE.MULTY)
        {
            GameDealer.instance.PlayerUser.TimeOver();
        }
    }

    /// <summary>
    /// Clears the last multiplayer game, sets PLAY, which enables the exit-reserve button, and
    /// hides the result screen before the next deal arrives.
    /// </summary>
    internal void MutyGameReset()
    {
        GameReset();

        m_EPlayState = E_PLAYSTATE.PLAY;

        CameraManager.instance.StartReadyAnimation();
        ResultUIManager.instance.GetComponent<Canvas>().enabled = false;
    }

    /// <summary>
    /// Gives the seat at server index n the tiles the server listed, converting each card index
    /// into a new Pai that goes to both the hand and MasterPai.
    /// </summary>
    internal void MultyDistCard(byte n)
    {
        m_EPlayState = E_PLAYSTATE.PLAY;

        // PlayerList must be in server seat order here, as InitMultiGame builds it.
        GamePlayer player = PlayerList[n];

        UserInfo userInfo = GD.g_UserInfos[n];

        for (int j = 0; j < userInfo.nCardCount; j++)
        {
            Pai p = Pai.IndexToPai(userInfo.nCardIndex[j]);
            Pai p2 = new Pai(p.m_nNumber, p.m_eMuni, true);
            player.AddPai(p2);
            MasterPai.Add(p2);
        }
        // Rebuilds the full unplayed-tile set on every call, so AllHandPai ends up the same
        // whichever seat is dealt last.
        InitAllHandPai();
        player.DistributeDone();
    }

    /// <summary>
    /// Starts a multiplayer turn for the seat at PlayerIndex; when bIsBoss is true that seat leads
    /// a fresh round, so every seat is put back to WAITING first.
    /// </summary>
    internal void PlayerTurn(byte PlayerIndex, bool bIsBoss)
    {
        GamePlayer player = PlayerList[PlayerIndex];
        if (bIsBoss)
        {
            SetAllState(GamePlayer.E_STATE.WAITING);
            // StartCoroutine runs SetFirst up to its first yield immediately, so SetFirst reads
            // AllPassFlag before the line below clears it.
            StartCoroutine(SetFirst(player));
        }
        else
        {
            GameUIManager.instance.SetTurn(player.m_ePosition);
            NumberPannel.instance.SetTimer(14.9f);
            player.TurnStart();
        }
        AllPassFlag = false;
    }
    /// <summary>
    /// When the previous round ended with everyone passing, it waits 4.5 seconds before the lead;
    /// otherwise it waits one frame. It then marks the leader, sets the 19.9-second timer and
    /// starts the lead.
    /// </summary>
    IEnumerator SetFirst(GamePlayer TurnPlayer)
    {
        if (AllPassFlag)
        {
            yield return new WaitForSeconds(4.5f);
        }
        else
        {
            yield return null;
        }
        GameUIManager.instance.SetFirst(TurnPlayer.m_ePosition);        
        NumberPannel.instance.SetTimer(19.9f);
        TurnPlayer.FirstStart();
    }

    /// <summary>
    /// Applies a play received from the server to the seat at that index; any drop that leaves one
    /// tile in hand plays the one-tile sound, with no check of the combination type.
    /// </summary>
    internal void DropPaiNetWork(short nGameIndex, Jokbo j, bool bAllPass)
    {
        GamePlayer player = PlayerList[nGameIndex];
        GD.LOG(TAG, "DropPaiNetWork nGameIndex:" + nGameIndex);
        player.DropFromNet(j, bAllPass);

        if (player.m_HandPai.Count == 1)
        {
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_ONE_TILE);
            BGMManager.instance.SetOnePai();
        }
    }

    /// <summary>
    /// Plays the result sound and animation and sets RESULT; if the user had reserved an exit, the
    /// leave request is sent now.
    /// </summary>
    internal void EndGameMulti(bool win)
    {
        if (win)
        {
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_WIN);
        }
        else
        {
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_LOSE);
        }
        EndGameAnimation();
        BGMManager.instance.SetGameBGM();
        m_EPlayState = E_PLAYSTATE.RESULT;
        if (GameUIManager.instance.m_bExitReservation)
        {            
            SocketManager.SendPacket(COMM_MSG.CSR_LB_LEAVE);
        }
    }


    /// <summary>
    /// Restarts a demo game immediately with new seats, a shuffled deck and a new deal.
    /// </summary>
    internal void DemoGameStart()
    {
        InitDemoGame();
        InitMasterPai();
        Distribute();
    }

    /// <summary>
    /// Tells whether the combination just dropped can't be beaten. It first removes the dropped
    /// tiles from AllHandPai, so later checks exclude them; that removal happens even when the
    /// count shortcut answers.
    /// </summary>
    internal bool IsAllPass(Jokbo dropPai, GamePlayer.E_POSITION position)
    {
        AllHandPai.Remove(dropPai);

        if (CheckCountAllPass(dropPai, position)) return true;

        // Searches every tile not yet removed from AllHandPai, whoever holds it, for any
        // combination higher than dropPai; finding none means nobody can answer.
        Jokbo answer = AI.GetHighPaiThan(AllHandPai, dropPai);

        if (answer == null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when every other seat holds fewer tiles than the combination size. For a five-tile drop
    /// with other hands of 4, 2 and 3 it returns true; any seat with 5 or more makes it false.
    /// </summary>
    private bool CheckCountAllPass(Jokbo dropPai, GamePlayer.E_POSITION position)
    {
        int count = dropPai.Count;
        for (int i = 0; i < PlayerList.Count; i++)
        {
            if (PlayerList[i].m_ePosition != position)
            {
                if (PlayerList[i].m_HandPai.Count >= count) return false;
            }
        }
        return true;        
    }
}
