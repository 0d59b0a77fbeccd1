/*
 * Drives one seat at a card table in a Unity scene: it holds that seat's hand, dropped and
 * selected cards, and turns game events and button presses into card animations and turn results.
 * Each turn follows one path: FirstStart or TurnStart puts the player in FIRST or TURN, an AI
 * coroutine, a user selection checked by CheckJokbo, or a network message picks a Jokbo, and Drop
 * moves those cards from m_HandPai to m_DropedPai and queues their animations. The result then
 * goes back to the GameDealer as a delayed TURN_DONE or TURN_DONE_ALLPASS event, or as a packet in
 * MULTY games. Layout helpers map a card index to a world position for each of the four seats.
 * CalculateResult must run for every player before CalculateResult2 or CalculateNet, because those
 * read the other players' PaiScore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayer : MonoBehaviour
{
	/// <summary>
	/// Set to true for USER and false for NETPLAYER by InitPlayer, left unchanged for AI, and set
	/// again by UpdateMultiInfo and Reset; CalculateNet counts only players with this flag set.
	/// </summary>
	public bool bIsNetJoinUser;

	/// <summary>
	/// Static, so every GamePlayer instance shares one counter; every non-USER seat (AI or
	/// NETPLAYER) takes the next value, giving ids "AI1", "AI2" and so on across the whole run.
	/// </summary>
	private static int m_nCount = 0;

    public string m_ID = string.Empty;
    public PlayerUIManager m_PlayerUIManager;
    public GamePlayerInfo m_GamePlayerInfo;
    public enum E_TYPE
    {
        USER,
        AI,
		NETPLAYER,
        NONE,
    };
    public enum E_STATE
    {
        FIRST,
        WAITING,
        TURN,
        PASSED,
        DROPED
    };
    /// <summary>
    /// The numeric order matters: InitPlayer casts the position to an int to index
    /// GameUIManager.m_PlayerUIManagers, so HOME is slot 0 and RIGHT is slot 3.
    /// </summary>
    public enum E_POSITION
    {
        HOME,
        LEFT,
        FRONT,
        RIGHT
    };
    
    private string TAG = "Player";
    public E_TYPE m_eType;
    public E_STATE m_eState;
    public E_POSITION m_ePosition;
    public GameObject m_ObjHandPai;
    public GameObject m_ObjDropPai;
    public GameObject m_ObjTempDropPai;
    /// <summary>
    /// Kept alongside the PaiList fields, but no method here reads or writes these two lists.
    /// </summary>
    public List<GameObject> m_HandPaiObject = new List<GameObject>();
    public List<GameObject> m_DropPaiObject = new List<GameObject>();

    public PaiList m_HandPai;
    public PaiList m_DropedPai;
    /// <summary>
    /// Built with a null parent object; it only records which hand cards the user has picked, and
    /// CheckJokbo evaluates it.
    /// </summary>
    public PaiList m_SeclectPai;
    GameDealer m_GameDealer;
    /// <summary>
    /// The combination that a drop will send. CheckJokbo sets it only when the selection is
    /// playable, so after an invalid selection it keeps the last valid value and the Drop button
    /// state is what marks validity.
    /// </summary>
    Jokbo m_DropingPai = null;
    

    /// <summary>
    /// Orders players by ascending m_PaiScore, so a sort places the lowest score first; equal
    /// scores compare as 0 and keep no set order.
    /// </summary>
    public class PlayerComparerRank : IComparer<GamePlayer>
    {
        public PlayerComparerRank()
        {
        }

        public int Compare(GamePlayer x, GamePlayer y)
        {
            if (x.m_GamePlayerInfo.m_PaiScore > y.m_GamePlayerInfo.m_PaiScore)
            {
                return 1;
            }
            else if (x.m_GamePlayerInfo.m_PaiScore < y.m_GamePlayerInfo.m_PaiScore)
            {
                return -1;
            }
            else
            {
                return 0;
            }            
        }
    }

    /// <summary>
    /// Builds the info object in Awake so that it exists before InitPlayer, SetInfo or any scoring
    /// call writes into it.
    /// </summary>
    public void Awake()
    {           
        m_GamePlayerInfo = new GamePlayerInfo(this);
    }

    /// <summary>
    /// Must be called once per seat before any turn event, because it creates the three PaiLists
    /// that every other method uses; a second call replaces them and takes a new "AI" number.
    /// </summary>
    public void InitPlayer(GameDealer dealer, E_TYPE type, E_POSITION position)
    {
    	if(type == E_TYPE.NETPLAYER)
	    {
	        bIsNetJoinUser = false;
	    }
    	else if(type == E_TYPE.USER)
    	{
    		bIsNetJoinUser = true;
    	}
        m_HandPai = new PaiList(m_ObjHandPai);
        m_DropedPai = new PaiList(m_ObjDropPai);
        m_SeclectPai = new PaiList(null);

        m_GameDealer = dealer;

        m_eType = type;
        m_ePosition = position;
        // Only USER gets a fixed id; AI and NETPLAYER seats both take the shared counter.
        if (m_eType == E_TYPE.USER)
        {
            m_ID = "USER";
        }
        else
        {
            m_nCount++;
            m_ID = "AI" + m_nCount;
        }

        m_eState = E_STATE.WAITING;
        
        // The UI manager is optional here, so the player can still be set up with no game UI;
        // m_PlayerUIManager then stays unset and SetMoney, Set and UpdateMultiInfo need it.
        if(GameUIManager.instance != null)
        {
        	m_PlayerUIManager = GameUIManager.instance.m_PlayerUIManagers[(int)position];
        }
    }
    /// <summary>
    /// Runs after dealing. It sorts the hand by number and snaps the cards to their hidden height
    /// (y = 1.5), then queues a staggered fade-in move down to the shown row.
    /// </summary>
    public void DistributeDone()
    {
        m_HandPai.SortPaiByNumber();
        GD.LOG(m_ID + TAG, "Sorted");
        SetPaiPosition(false);

        for(int i =0; i < m_HandPai.Count; ++i)
        {
            Pai pai= m_HandPai[i];
            Piece piece = pai.GetPiece();
            PieceAnimation ani;
            // Each card waits 0.1 s per index before moving, so with 13 cards the last one, i =
            // 12, starts 1.2 s after the first.
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, 0.1f * i);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, GetHandPaiPosition(i, true), 0.3f);
            ani.SetFade(PieceAnimation.E_FADE_STATE.FADE_IN);
            ani.SetSound(E_SOUND.SND_PAI_CREATE, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
        }        
    }

    public void SetState(E_STATE state)
    {
        m_eState = state;        
    }

    public E_STATE GetState()
    {
        return m_eState;
    }

    /// <summary>
    /// Listens for the dealer's single-game events; events of type P_D are ignored, and only three
    /// ids are acted on.
    /// </summary>
    public void HandleSingleGameEvent(object sender, SingGameEventArgs args)
    {
        if (args.eTYPE == SingGameEventArgs.E_TYPE.P_D)
        {
            return;
        }
        switch (args.eId)
        {
            case SingGameEventArgs.E_ID.FIRST_START:
                FirstStart(args);
                break;
            case SingGameEventArgs.E_ID.TURN_START:
                TurnStart(args);
                break;
            case SingGameEventArgs.E_ID.GAME_END:
                GameEnd(args);
                break;
            default:
                break;
        }
    }
    void GameEnd(SingGameEventArgs args)
    {
    }

    /// <summary>
    /// Waits an AI think time before deciding, and skips the decision if the game has been switched
    /// to NO_PLAY during the wait.
    /// </summary>
    IEnumerator AITurn(Jokbo jokbo)
    {
        yield return new WaitForSeconds(AI.GetThinkTime());
        if(GD.g_GameType != E_GAME_TYPE.NO_PLAY)
        {
        	ThinkAITurnState(jokbo);
        }
    }
    
    /// <summary>
    /// The argument-free turn start reads the dealer's m_LastPai directly, while the event version
    /// below takes the target from the event.
    /// </summary>
    public void TurnStart()
    {
        GD.LOG(TAG, "TurnStart" + m_eType);
        SetState(E_STATE.TURN);
        if (m_eType == E_TYPE.USER)
        {
            // The hint search runs on a copy so that AI.GetHighPaiThan cannot reorder or take
            // cards from the real hand.
            PaiList clone = m_HandPai.CopyTo();
            Jokbo hignJokbo = AI.GetHighPaiThan(clone, GameDealer.instance.m_LastPai);
            if (hignJokbo != null)
            {
                for (int i = 0; i < hignJokbo.Count; ++i)
                {
                    Pai pai = hignJokbo[i];
                    // Hint cards are found in the real hand by value and given the CHUCHUN piece
                    // state; Drop stays disabled until CheckJokbo sees a playable selection, and
                    // Pass stays enabled.
                    Piece piece = m_HandPai.Get(pai).GetPiece();
                    PieceAnimation ani = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
                    ani.SetPiceState(PieceAnimation.E_PIECE_STATE.CHUCHUN);
                    piece.AddAmimation(ani);
                }
            }
            GameUIManager.instance.m_btnDrop.interactable = false;
            GameUIManager.instance.m_btnPass.interactable = true;
            
            CheckJokbo();
        }
    }

	/// <summary>
	/// Waits a random 1 to 3 seconds, records the given combination, then goes through the same
	/// UserPass or UserDrop paths as the buttons. A null or NONE combination is treated as a pass.
	/// </summary>
	IEnumerator BotDrop(Jokbo j)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
        MakeDropingPai(j);

        if(j == null || j.m_eType == Jokbo.E_TYPE.NONE)
        {
        	UserPass();	
        }
        else
        {
        	UserDrop();
        }
	}
    /// <summary>
    /// Acts only when the event names this player; other players' turn starts are ignored.
    /// </summary>
    void TurnStart(SingGameEventArgs e)
    {        
        if (e.m_Player == this)
        {
            GD.LOG(TAG, m_ID + " - TurnStart");
            SetState(E_STATE.TURN);
            if (GameUIManager.instance != null)
            {
                GameUIManager.instance.UiTurnStart(m_ePosition);
            }

            if (m_eType == E_TYPE.AI)
            {
                // The AI decides later in a coroutine, so this handler returns at once and the
                // dealer is told the result by ThinkAITurnState.
                StartCoroutine(AITurn(e.m_Jokbo));
            }
            else if (m_eType == E_TYPE.USER)
            {
                PaiList clone = m_HandPai.CopyTo();

				// In the tutorial the TutorialManager picks the next step instead of showing hint
				// cards.
				if(GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
				{
					TutorialManager.instance.CheckNext();
				}
				else
				{	
	                Jokbo hignJokbo = AI.GetHighPaiThan(clone, e.m_Jokbo);
	                if (hignJokbo != null)
	                {
	                    for (int i = 0; i < hignJokbo.Count; ++i)
	                    {
	                        Pai pai = hignJokbo[i];
	                        Piece piece = m_HandPai.Get(pai).GetPiece();
	                        PieceAnimation ani = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
	                        ani.SetPiceState(PieceAnimation.E_PIECE_STATE.CHUCHUN);
	                        piece.AddAmimation(ani);
	                    }
	                }
	            }
                GameUIManager.instance.m_btnDrop.interactable = false;
                GameUIManager.instance.m_btnPass.interactable = true;
                
                CheckJokbo();
            }
        }
    }
    
    /// <summary>
    /// The opening move for an AI. SetState(DROPED) has to follow ThinkAIFirstState, because that
    /// method only plays while the state is still FIRST.
    /// </summary>
    IEnumerator AIFirst()
    {
        yield return new WaitForSeconds(AI.GetThinkTime());
        if (GD.g_GameType != E_GAME_TYPE.NO_PLAY)
        {
	        Jokbo jokbo = ThinkAIFirstState();
	        GameSoundManager.instance.PlaySound(jokbo);
	        SingGameEventArgs args = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_DONE);
	        args.m_Jokbo = jokbo;
	        SetState(E_STATE.DROPED);
	        UpdateLastPai(jokbo);
	        // The dealer gets TURN_DONE after a 2 second delay, which leaves time for the drop
	        // animation queued by Drop.
	        m_GameDealer.SendSingleGameEvent(this, args, 2.0f);
	        if (GameUIManager.instance != null)
	        {
	            GameUIManager.instance.SetCall(m_ePosition, 1.8f);
	       	}
        }
        
    }
    
    /// <summary>
    /// The opening turn disables both buttons: the player cannot pass and must pick a valid
    /// combination first, which CheckJokbo then enables.
    /// </summary>
    public void FirstStart()
    {
        GD.LOG(TAG, "FirstStart" + m_eType);
        SetState(E_STATE.FIRST);
        
        if (m_eType == E_TYPE.USER)
        {
            PaiList clone = m_HandPai.CopyTo();
            // Unlike TurnStart, this does not check for null: the hint loop assumes
            // GetHighJokboLowPai always returns a combination.
            Jokbo highJokboPai = AI.GetHighJokboLowPai(clone);
            for (int i = 0; i < highJokboPai.Count; ++i)
            {
                Pai pai = highJokboPai[i];
                Piece piece = m_HandPai.Get(pai).GetPiece();
                PieceAnimation ani = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
                ani.SetPiceState(PieceAnimation.E_PIECE_STATE.CHUCHUN);
                piece.AddAmimation(ani);
            }
            GameUIManager.instance.m_btnDrop.interactable = false;
            GameUIManager.instance.m_btnPass.interactable = false;            
            
            CheckJokbo();
        }
    }

    /// <summary>
    /// The event version of the opening turn; it starts the AI coroutine for AI seats and shows
    /// hints or the tutorial step for the user.
    /// </summary>
    void FirstStart(SingGameEventArgs e)
    {        
        if (e.m_Player == this)
        {
            GD.LOG(TAG, m_ID + " - FirstStart");
            SetState(E_STATE.FIRST);
            if (m_eType == E_TYPE.AI)
            {
                StartCoroutine(AIFirst());
            }
            else if (m_eType == E_TYPE.USER)
            {
                PaiList clone = m_HandPai.CopyTo();

				if(GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
				{
					TutorialManager.instance.CheckNext();
				}
				else
				{
	                Jokbo highJokboPai = AI.GetHighJokboLowPai(clone);
	                for (int i = 0; i < highJokboPai.Count; ++i)
	                {
	                    Pai pai = highJokboPai[i];
	                    Piece piece = m_HandPai.Get(pai).GetPiece();
	                    PieceAnimation ani = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
	                    ani.SetPiceState(PieceAnimation.E_PIECE_STATE.CHUCHUN);
	                    piece.AddAmimation(ani);
	                }
				}
                GameUIManager.instance.m_btnDrop.interactable = false;
                GameUIManager.instance.m_btnPass.interactable = false;
                
                CheckJokbo();
            }
        }
    }

    /// <summary>
    /// Pass results (type NONE) never reach the last-played display, so a pass leaves the previous
    /// combination shown.
    /// </summary>
    void UpdateLastPai(Jokbo j)
    {
        if (j.m_eType != Jokbo.E_TYPE.NONE && GameUIManager.instance != null)
        {
            GameUIManager.instance.UpdateLastPai(j);
        }
    }

    /// <summary>
    /// Picks the AI's opening combination from the real hand, animates it, re-sorts the remaining
    /// cards and stops the turn timer; outside the FIRST state it logs an error and returns null.
    /// </summary>
    Jokbo ThinkAIFirstState()
    {
        Jokbo newJokbo = null;
        if (m_eState == E_STATE.FIRST)
        {
            newJokbo = AI.GetHighJokboLowPai(m_HandPai);
            newJokbo.LogInfo();
            // The dealer decides from the combination and seat whether this play is an all-pass,
            // which switches on the longer animation and effect path in Drop.
            bool bAllPass = GameDealer.instance.IsAllPass(newJokbo, m_ePosition);
            Drop(newJokbo, bAllPass);
            m_HandPai.SortPaiByNumber();
            // 턴이 끝났으니 타이머 삭제
            NumberPannel.instance.StopTimer();
        }
        else
        {
            GD.E_LOG(TAG, "선 턴이 아님");
        }
        return newJokbo;
    }

    /// <summary>
    /// Picks an animation routine from the combination type and, for MADE combinations, from the
    /// made type; each routine moves the cards out of the hand. Any other type only re-lays out the
    /// hand.
    /// </summary>
    void Drop(Jokbo j, bool bAllPass)
    {
        switch (j.m_eType)
        {
            case Jokbo.E_TYPE.SINGLE: DropAni_Single(j, bAllPass); break;
            case Jokbo.E_TYPE.PAIR: DropAni_Pair(j, bAllPass); break;
            case Jokbo.E_TYPE.TRIPLE: DropAni_Triple(j, bAllPass); break;            
            case Jokbo.E_TYPE.MADE:
                switch (j.m_eMadeType)
                {
                    case Jokbo.E_MADE_TYPE.STRAIGHT:
                        DropAni_Straight(j, bAllPass);
                        break;
                    case Jokbo.E_MADE_TYPE.FLUSH:
                        DropAni_Flush(j, bAllPass);
                        break;
                    case Jokbo.E_MADE_TYPE.FULLHOUSE:
                        DropAni_FullHouse(j, bAllPass);
                        break;
                    case Jokbo.E_MADE_TYPE.FOURCARDS:
                        DropAni_FourCards(j, bAllPass);
                        break;
                    case Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH:
                        DropAni_StraightFlush(j, bAllPass);
                        break;
                }
                break;
        }

        // After the dropped cards have left, each remaining hand card waits 0.8 s and then slides
        // into the slot for its new index, closing the gaps.
        for (int i = 0; i < m_HandPai.Count; ++i)
        {
            Pai pai = m_HandPai[i];
            Piece piece = pai.GetPiece();
            PieceAnimation ani;
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0),0.8f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, GetHandPaiPosition(i, true), 0.3f);
            piece.AddAmimation(ani);            
        }        
        
    }
    #region op     
    /// <summary>
    /// Each DropAni routine first calls DropPaiMoveInstance, so the card is already in m_DropedPai
    /// and m_DropedPai.Count - 1 is its own slot in the drop grid. Calling GetDropPaiPosition
    /// before the move would give the previous slot.
    /// </summary>
    void DropAni_Single(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
            DropPaiMoveInstance(pai);
            PieceAnimation ani;            
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);

            if (bAllPass)
            {
                // The background effect and sound are started once per play, on the first card
                // only, and every card then waits 1.0 s so that they can show first.
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.0f);
                piece.AddAmimation(ani);
            }
            // A single card flips 90 degrees and goes straight to its drop slot in one 0.5 s move,
            // without the middle stop used by the other routines.
            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), dropPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            if (bAllPass)
            {
                ani.SetEffect(j[0].m_eMuni);
            }
            piece.AddAmimation(ani);

            // The all-pass banner is skipped when this drop empties the hand.
            if (bAllPass && m_HandPai.Count != 0)
            {
                GameUIManager.instance.ShowAllPass(4.0f);
            }
        }
    }

    /// <summary>
    /// A pair flips into a centred temporary row, waits 0.2 s, then slides into the drop grid with
    /// a sound and a vibration at the end of the move.
    /// </summary>
    void DropAni_Pair(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
			DropPaiMoveInstance(pai);
            PieceAnimation ani;            
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);

            if (bAllPass)
            {
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.0f);
                piece.AddAmimation(ani);
            }            
            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), tempPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.2f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, dropPos, 0.3f);
            ani.SetSound(E_SOUND.SND_PAI_DROP, PieceAnimation.E_SOUND_TYPE.END);
            ani.SetVib(1f, 0.1f);
            if (bAllPass)
            {
                ani.SetEffect(j[0].m_eMuni);
            }
            piece.AddAmimation(ani);

            if (bAllPass)
            {
                GameUIManager.instance.ShowAllPass(4.2f);
            }
        }
    }
    
    /// <summary>
    /// A triple staggers its cards: card k waits 0.1·k s before flipping and 0.4 − 0.1·k s after.
    /// For k = 0, 1, 2 the total before the final move is always 0.1k + 0.5 + 0.4 − 0.1k = 0.9 s,
    /// so the cards leave one by one but land together.
    /// </summary>
    void DropAni_Triple(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
        	DropPaiMoveInstance(pai);
            PieceAnimation ani;            
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);
            
            if (bAllPass)
            {
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.0f);
                piece.AddAmimation(ani);
            }
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.1f * k);
            piece.AddAmimation(ani);

            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), tempPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.4f - k * 0.1f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, dropPos, 0.3f);
            ani.SetSound(E_SOUND.SND_PAI_DROP, PieceAnimation.E_SOUND_TYPE.END);
            // The vibration strength grows with each card: 0.5, 1.0 and 1.5 for k = 0, 1, 2.
            ani.SetVib(0.5f * (k + 1), 0.07f);
            if (bAllPass)
            {
                ani.SetEffect(j[0].m_eMuni);
            }
            piece.AddAmimation(ani);

            if(bAllPass) {
                GameUIManager.instance.ShowAllPass(4.4f);
            }
        }
    }

    /// <summary>
    /// A straight keeps the 0.1·k s stagger through both the flip and the fixed 0.6 s hold, so the
    /// five cards land one after another.
    /// </summary>
    void DropAni_Straight(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
        	DropPaiMoveInstance(pai);
            PieceAnimation ani;
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);

            if (bAllPass)
            {
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.0f);
                piece.AddAmimation(ani);
            }
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.1f * k);
            piece.AddAmimation(ani);

            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), tempPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.6f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, dropPos, 0.3f);
            ani.SetSound(E_SOUND.SND_PAI_DROP, PieceAnimation.E_SOUND_TYPE.END);
            if (bAllPass)
            {
                // In an all-pass, index 4 (the fifth card of a five-card straight) gets a stronger
                // and longer vibration than the others.
                if (k == 4)
                {
                    ani.SetVib(2f, 0.15f);
                }
                else
                {
                    ani.SetVib(1f, 0.07f);
                }
                ani.SetEffect(j[0].m_eMuni);
            }            
            piece.AddAmimation(ani);

            if (bAllPass)
            {
                GameUIManager.instance.ShowAllPass(5f);
            }
        }
    }

    /// <summary>
    /// A flush flips all cards into the temporary row at the same time, with no stagger, and
    /// vibrates strongly on each card only in an all-pass.
    /// </summary>
    void DropAni_Flush(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
			DropPaiMoveInstance(pai);
            PieceAnimation ani;
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);

            if (bAllPass)
            {
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.0f);
                piece.AddAmimation(ani);
            }
            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), tempPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.2f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, dropPos, 0.3f);
            ani.SetSound(E_SOUND.SND_PAI_DROP, PieceAnimation.E_SOUND_TYPE.END);
            if (bAllPass)
            {
                ani.SetVib(2f, 0.2f);
                ani.SetEffect(j[0].m_eMuni);
            }
            piece.AddAmimation(ani);

            if (bAllPass)
            {
                GameUIManager.instance.ShowAllPass(4.5f);
            }
        }
    }

    void DropAni_FullHouse(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
			DropPaiMoveInstance(pai);
            PieceAnimation ani;
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);

            if (bAllPass)
            {
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.0f);
                piece.AddAmimation(ani);
            }

            // Cards whose number equals the combination's m_nFirstNumber wait 0.3 s and the others
            // 0.1 s, so that group flips 0.2 s after the rest.
            float dStart = 0;
            if (j.m_nFirstNumber == pai.m_nNumber)
            {
                dStart = 0.3f;
            }
            else
            {
                dStart = 0.1f;
            }

            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), dStart);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), tempPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.2f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, dropPos, 0.3f);
            ani.SetSound(E_SOUND.SND_PAI_DROP, PieceAnimation.E_SOUND_TYPE.END);
            if (bAllPass)
            {
                if (j.m_nFirstNumber == pai.m_nNumber)
                {
                    ani.SetVib(2f, 0.2f);
                }
                else
                {
                    ani.SetVib(1f, 0.1f);
                }
                ani.SetEffect(j[0].m_eMuni);
            }
            piece.AddAmimation(ani);

            if (bAllPass)
            {
                GameUIManager.instance.ShowAllPass(4.5f);
            }
        }
    }

    /// <summary>
    /// The same timing as the full house, except that the all-pass lead-in wait is 1.5 s instead of
    /// 1.0 s.
    /// </summary>
    void DropAni_FourCards(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
			DropPaiMoveInstance(pai);
            PieceAnimation ani;
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);

            if (bAllPass)
            {
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.5f);
                piece.AddAmimation(ani);
            }

            // Cards matching m_nFirstNumber start 0.3 s late, the others 0.1 s late; the matching
            // cards also get the stronger all-pass vibration below.
            float dStart = 0;
            if (j.m_nFirstNumber == pai.m_nNumber)
            {
                dStart = 0.3f;
            }
            else
            {
                dStart = 0.1f;
            }

            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), dStart);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), tempPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.2f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, dropPos, 0.3f);
            ani.SetSound(E_SOUND.SND_PAI_DROP, PieceAnimation.E_SOUND_TYPE.END);
            if (bAllPass)
            {
                if (j.m_nFirstNumber == pai.m_nNumber)
                {
                    ani.SetVib(2f, 0.2f);
                }
                else
                {
                    ani.SetVib(1f, 0.1f);
                }
                ani.SetEffect(j[0].m_eMuni);
            }
            piece.AddAmimation(ani);

            if (bAllPass)
            {
                GameUIManager.instance.ShowAllPass(4.5f);
            }
        }
    }
    /// <summary>
    /// The same sequence as the straight, with the longer 1.5 s all-pass lead-in.
    /// </summary>
    void DropAni_StraightFlush(Jokbo j, bool bAllPass)
    {
        for (int k = 0; k < j.Count; ++k)
        {
            Pai pai = j[k];
			DropPaiMoveInstance(pai);
            PieceAnimation ani;
            Piece piece = m_DropedPai.Get(pai).GetPiece();
            Vector3 tempPos = GetTempDropPaiPosition(k, j.Count);
            Vector3 dropPos = GetDropPaiPosition(m_DropedPai.Count - 1);

            if (bAllPass)
            {
                if (k == 0)
                {
                    GameEffectManager.instance.ShowEffectBG(j[0].m_eMuni);
                    GameSoundManager.instance.PlayEffectBG(j[0].m_eMuni);
                }
                ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 1.5f);
                piece.AddAmimation(ani);
            }
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.1f * k);
            piece.AddAmimation(ani);

            ani = new PieceAnimation(PieceAnimation.E_STATE.ROTATE_MOVE, new Vector3(90, 0, 0), tempPos, 0.5f);
            ani.SetSound(E_SOUND.SND_PAI_TAKE_OUT, PieceAnimation.E_SOUND_TYPE.START);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.WAIT, new Vector3(0, 0, 0), 0.6f);
            piece.AddAmimation(ani);
            ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, dropPos, 0.3f);
            ani.SetSound(E_SOUND.SND_PAI_DROP, PieceAnimation.E_SOUND_TYPE.END);
            if (bAllPass)
            {
                if (k == 4)
                {
                    ani.SetVib(2f, 0.15f);
                }
                else
                {
                    ani.SetVib(1f, 0.07f);
                }
                ani.SetEffect(j[0].m_eMuni);
            }            
            piece.AddAmimation(ani);

            if (bAllPass)
            {
                GameUIManager.instance.ShowAllPass(5f);
            }
        }
    }
    #endregion
    /// <summary>
    /// The AI's reply to an existing combination. A null result from AI.GetHighPaiThan means pass;
    /// anything else is dropped at once. The method does nothing but log unless the state is TURN.
    /// </summary>
    void ThinkAITurnState(Jokbo jokbo)
    {
        Jokbo newJokbo = null;
        if (m_eState == E_STATE.TURN)
        {
            SingGameEventArgs args = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_DONE);
            newJokbo = AI.GetHighPaiThan(m_HandPai, jokbo);
            if (newJokbo == null) // PASS
            {
                GameSoundManager.instance.PlayOneShot(E_SOUND.SND_PASS);
                GD.LOG(TAG, m_ID + " - PASSED ");
                SetState(E_STATE.PASSED);
                // A pass is reported as a NONE combination and sent with no delay, since there is
                // no animation to wait for.
                args.m_Jokbo = new Jokbo(Jokbo.E_TYPE.NONE, 0);
                m_GameDealer.SendSingleGameEvent(this, args, 0f);
                if (GameUIManager.instance != null)
                {
                    GameUIManager.instance.SetPass(m_ePosition, 0.1f);
                }
            }
            else // Drop
            {
                GameSoundManager.instance.PlaySound(newJokbo);
                GD.LOG(TAG, m_ID + " - DROPED ");
                // The all-pass decision changes the event id, so the dealer handles this play
                // differently from a normal TURN_DONE.
                bool bAllPass = GameDealer.instance.IsAllPass(newJokbo, m_ePosition);
                if (bAllPass)
                {
                    args.eId = SingGameEventArgs.E_ID.TURN_DONE_ALLPASS;
                }
                newJokbo.LogInfo();
                SetState(E_STATE.DROPED);
                args.m_Jokbo = newJokbo;
                Drop(newJokbo, bAllPass);
                DropErrCheck();
                m_HandPai.SortPaiByNumber();
                UpdateLastPai(newJokbo);
                // An all-pass play waits 5 s before notifying the dealer and a normal play 1.5 s,
                // giving the longer all-pass animations time to finish.
                if (bAllPass)
                {
                    m_GameDealer.SendSingleGameEvent(this, args, 5f);
                }
                else
                {
                    m_GameDealer.SendSingleGameEvent(this, args, 1.5f);
                }

                if (GameUIManager.instance != null)
                {
                    GameUIManager.instance.SetCall(m_ePosition, 1.8f);
                }
            }
            // 턴이 끝났으니 타이머 삭제
            NumberPannel.instance.StopTimer();
        }
        else
        {
            GD.E_LOG(TAG, "내 턴이 아님");
        }
    }

    /// <summary>
    /// Moves the card between the two PaiLists; the DropAni routines depend on this running before
    /// they look the card up in m_DropedPai.
    /// </summary>
    public void DropPaiMoveInstance(Pai p)
    {
        PaiList.MovePai(m_HandPai, m_DropedPai, p);
    }

    /// <summary>
    /// Adds a dealt card to the hand. For the user, the piece and its direct children are moved to
    /// the "MyPai" layer; deeper descendants keep their layer. The piece is then parented under the
    /// hand object.
    /// </summary>
    public void AddPai(Pai p)
    {
        m_HandPai.Add(p);
        if (m_eType == E_TYPE.USER)
        {
            p.m_Piece.gameObject.layer = LayerMask.NameToLayer("MyPai");           
            
			for(int i = 0; i < p.m_Piece.gameObject.transform.childCount; ++i)
			{
				p.m_Piece.gameObject.transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("MyPai");
			}
            
        }
        p.SetParent(m_ObjHandPai.transform);
    }
    #region UI_POSITION
    /// <summary>
    /// Returns the world position of hand slot i: cards sit 0.45 apart along the seat's axis, at y
    /// = 0.3 when shown, 1.5 when hidden, and 0.15 higher when the card is selected.
    /// </summary>
    public Vector3 GetHandPaiPosition(int i, bool bShow)
    {
        Vector3 start = m_ObjHandPai.transform.position;
        float x = 0;
        float y = 0;
        float z = 0;
        int nSize = m_HandPai.Count;
        switch (m_ePosition)
        {
            case E_POSITION.HOME:               
                // The HOME row is anchored at index 6 whatever the hand size: i = 0 sits at
                // start.x − 2.7 and i = 6 at start.x. The other seats centre on the actual count:
                // with 13 cards the centre is 13·0.5 − 0.5 = 6.
                x = start.x + (float)((i - 6) * 0.45);
                y = 0.3f;
                z = start.z;                
                break;
            case E_POSITION.LEFT:
                // LEFT and RIGHT lay cards out along z in opposite directions, and FRONT along −x,
                // so each row reads in order from that seat's side of the table.
                z = start.z - (float)((i - (nSize * 0.5f -0.5f)) * 0.45);
                y = 0.3f;
                x = start.x;
                break;
            case E_POSITION.FRONT:
                x = start.x - (float)((i - (nSize * 0.5f - 0.5f)) * 0.45);
                y = 0.3f;
                z = start.z;
                break;
            case E_POSITION.RIGHT:
                z = start.z + (float)((i - (nSize * 0.5f - 0.5f)) * 0.45);
                y = 0.3f;
                x = start.x;
                break;
        }
        if (!bShow)
        {
            y = 1.5f;
        }
        // The selection lift is only applied for indexes inside the hand; any other index still
        // gets a position.
        if (i < m_HandPai.Count && i >= 0)
        {
            Pai pai = m_HandPai[i];
            if (pai.GetPiece().m_bSelect)
            {
                y = y + 0.15f;
            }
        }
        return new Vector3(x,y,z);
    }

    /// <summary>
    /// Lays dropped cards out in rows of five: i % 5 gives the column, centred by subtracting 2,
    /// and the integer i / 5 gives the row, 0.65 apart. For example i = 7 is column 2 (offset 0)
    /// and row 1, which on HOME is start.z − 0.65.
    /// </summary>
    Vector3 GetDropPaiPosition(int i)
    {
        float x = 0;
        float y = 0;
        float z = 0;
        Vector3 start = m_ObjDropPai.transform.position;
        switch (m_ePosition)
        {
            case E_POSITION.HOME:
                x = start.x + (float)((i % 5 - 2d) * 0.45);
                y = 0.1f;
                z = start.z + (float)((i/5) * (-0.65)); 
                break;
            case E_POSITION.LEFT:
                z = start.z - (float)((i % 5 - 2d) * 0.45);
                y = 0.1f;
                x = start.x + (float)((i / 5) * (-0.65)); 
                break;
            case E_POSITION.FRONT:
                x = start.x - (float)((i % 5 - 2d) * 0.45);
                y = 0.1f;
                z = start.z - (float)((i / 5) * (-0.65)); 
                break;
            case E_POSITION.RIGHT:
                z = start.z + (float)((i % 5 - 2d) * 0.45);
                y = 0.1f;
                x = start.x - (float)((i / 5) * (-0.65)); 
                break;
        }
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Centres l cards around the temporary drop anchor, 0.45 apart, keeping the anchor's height;
    /// for l = 5, i = 0 is offset by (0 − 2)·0.45 = −0.9.
    /// </summary>
    Vector3 GetTempDropPaiPosition(int i, int l)
    {
        float x = 0;
        float y = 0;
        float z = 0;
        Vector3 start = m_ObjTempDropPai.transform.position;
        switch(m_ePosition)
        {
            case E_POSITION.HOME:
                x = start.x + (float)((i - (0.5 * l - 0.5)) * 0.45);
                y = start.y;
                z = start.z;
                break;
            case E_POSITION.LEFT:
                z = start.z - (float)((i - (0.5 * l - 0.5)) * 0.45);
                y = start.y;
                x = start.x;
                break;
            case E_POSITION.FRONT:
                x = start.x - (float)((i - (0.5 * l - 0.5)) * 0.45);
                y = start.y;
                z = start.z;
                break;
            case E_POSITION.RIGHT:
                z = start.z + (float)((i - (0.5 * l - 0.5)) * 0.45);
                y = start.y;
                x = start.x;
                break;
        }
        return new Vector3(x, y, z);
    }
    #endregion
    /// <summary>
    /// Snaps all cards to their slots with no animation: hand cards to their hand row, dropped
    /// cards to the drop grid laid face up by a 90 degree turn. The null checks only log.
    /// </summary>
    public void SetPaiPosition(bool bShow)
    {
        if (m_HandPai.Count > 0) // 포지션 조정
        {
            for (int i = 0; i < m_HandPai.Count; ++i)
            {
                Pai p = m_HandPai[i];
                if (p == null)
                {
                    GD.E_LOG(TAG, "패가 없다니 에러");
                }
                if (p.m_Piece == null)
                {
                    GD.E_LOG(TAG, "패 인스턴스가 없다니 에러");
                }
                // Setting the rotation to the player's own rotation first clears any earlier turn,
                // so the test-mode Rotate below does not build up over repeated calls.
                p.m_Piece.transform.position = transform.position;
                p.m_Piece.transform.rotation = transform.rotation;
                Vector3 newpos = GetHandPaiPosition(i, bShow);
                // A dragged card is shifted 0.1 back on z so that it stays apart from its
                // neighbours.
                if (p.GetPiece().m_bDrag)
                {
                    newpos.z = newpos.z - 0.1f;                    
                }
                p.m_Piece.transform.position = newpos;

                // In test mode AI hands are turned face up so that they can be seen.
                if (GD.IsTestMode() && m_eType == E_TYPE.AI)
                {
                    p.m_Piece.transform.Rotate(90, 0, 0);
                }
            }
        }
        if (m_DropedPai.Count > 0) // 포지션 조정
        {
            for (int i = 0; i < m_DropedPai.Count; ++i)
            {
                Pai p = m_DropedPai[i];
                if (p == null)
                {
                    GD.E_LOG(TAG, "패가 없다니 에러");
                }
                if (p.m_Piece == null)
                {
                    GD.E_LOG(TAG, "패 인스턴스가 없다니 에러");
                }
                p.m_Piece.transform.position = m_ObjDropPai.transform.position;
                p.m_Piece.transform.rotation = m_ObjDropPai.transform.rotation;
                Vector3 newpos = GetDropPaiPosition(i);
                p.m_Piece.transform.position = newpos;
                p.m_Piece.transform.Rotate(90, 0, 0);
            }
        }
    }
    #region Reset
    /// <summary>
    /// Removes every card's game piece from the hand, dropped and selected lists, then empties
    /// them. The lists are cleared only after each loop, so no list changes while it is being
    /// walked.
    /// </summary>
    public void ReSet()
    {
        foreach (Pai p in m_HandPai)
        {
            p.RemoveGamePiece();            
        }
        
        m_HandPai.RemoveRange(0, m_HandPai.Count);

        foreach (Pai p in m_DropedPai)
        {
            p.RemoveGamePiece();
        }
        m_DropedPai.RemoveRange(0, m_DropedPai.Count);

		foreach (Pai p in m_SeclectPai)
        {
            p.RemoveGamePiece();
        }
        m_SeclectPai.RemoveRange(0, m_SeclectPai.Count);
    }
    #endregion

    /// <summary>
    /// Sends the pass to the server in MULTY games; in every other game type it is handled locally.
    /// </summary>
    public void UserPass()
    {
		if(GD.g_GameType == E_GAME_TYPE.MULTY)
		{
			MultyUserPass();
		}        
		else // SINGLE
        {
			SingleUserPass();
        }	
    }

	/// <summary>
	/// Only a user in the TURN state may pass. The packet is built with its first flag true, a
	/// count of 0 and no card indexes; this method changes no local state.
	/// </summary>
	void MultyUserPass()
    {
        if (m_eType != E_TYPE.USER)
        {
            GD.E_LOG(TAG, m_ID + "유저가 아닌데 버튼을 누루면 에러다!");
            return;
        }
        if (m_eState != E_STATE.TURN)
        {
            GD.E_LOG(TAG, m_ID + "유저턴이 아닌데 버튼을 누루면 에러다!");
            return;
        }
        CSR_LB_CHANGE_CARD.Set(true, 0, null, false);
        SocketManager.SendPacket(COMM_MSG.CSR_LB_CHANGE_CARD);
		GD.LOG(TAG, CSR_LB_CHANGE_CARD.GetInfoString());
	}
    
    /// <summary>
    /// The local pass: it clears the hint state on every hand card, sets PASSED, and reports a NONE
    /// combination to the dealer with no delay before turning off both buttons.
    /// </summary>
    public void SingleUserPass()
    {
        if (m_eType != E_TYPE.USER)
        {
            GD.E_LOG(TAG, m_ID + "유저가 아닌데 버튼을 누루면 에러다!");
            return;
        }
        if (m_eState != E_STATE.TURN)
        {
            GD.E_LOG(TAG, m_ID + "유저턴이 아닌데 버튼을 누루면 에러다!");
            return;
        }        
        foreach (Pai pai in m_HandPai)
        {
            Piece piece = m_HandPai.Get(pai).GetPiece();
            PieceAnimation ani = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
            ani.SetPiceState(PieceAnimation.E_PIECE_STATE.NORMAL);
            piece.AddAmimation(ani);
        }

        SingGameEventArgs args = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_DONE);
        GD.LOG(TAG, m_ID + " - PASSED ");
        SetState(E_STATE.PASSED);
        args.m_Jokbo = new Jokbo(Jokbo.E_TYPE.NONE, 0);
        m_GameDealer.SendSingleGameEvent(this, args, 0f);
        
        GameUIManager.instance.m_btnDrop.interactable = false;
        GameUIManager.instance.m_btnPass.interactable = false;
        GameUIManager.instance.SetPass(m_ePosition, 0.1f);
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_PASS);
    }

    public void UserDrop()
    {
    	if(GD.g_GameType == E_GAME_TYPE.MULTY)
		{
			MultyUserDrop();
		}        
		else // SINGLE
        {
			SingleUserDrop();
        }
    }
	
	/// <summary>
	/// Encodes each card of m_DropingPai as a one-byte index with Pai.PaiToIndex and sends them
	/// with the all-pass flag. Only the player type is checked here, and no local animation runs
	/// until the server's reply arrives.
	/// </summary>
	public void MultyUserDrop()
	{
		if (m_eType != E_TYPE.USER)
        {
            GD.E_LOG(TAG, m_ID + "유저가 아닌데 Drop 버튼을 누루면 에러다!");
            return;
        }
        
        m_DropingPai.LogInfo();
        
        byte nDropCount = (byte)m_DropingPai.Count();
        byte[] index = new byte[nDropCount];
        for(int i = 0; i < nDropCount; ++i)
        {
            index[i] = (byte) Pai.PaiToIndex(m_DropingPai[i]);
        }
        
        bool bAllPass = GameDealer.instance.IsAllPass(m_DropingPai, m_ePosition);        
		CSR_LB_CHANGE_CARD.Set(false, nDropCount, index, bAllPass);
		SocketManager.SendPacket(COMM_MSG.CSR_LB_CHANGE_CARD);

		GD.LOG(TAG, CSR_LB_CHANGE_CARD.GetInfoString());
	}
	
    /// <summary>
    /// The local drop of the combination last accepted by CheckJokbo. It plays the animations,
    /// updates the last-played display, clears the selection and sends the dealer a delayed event:
    /// 5 s for an all-pass, 1.5 s otherwise.
    /// </summary>
    public void SingleUserDrop()
    {
        if (m_eType != E_TYPE.USER)
        {
            GD.E_LOG(TAG, m_ID + "유저가 아닌데 Drop 버튼을 누루면 에러다!");
            return;
        }
        bool bAllPass = GameDealer.instance.IsAllPass(m_DropingPai, m_ePosition);
        foreach (Pai pai in m_HandPai)
        {
            Piece piece = m_HandPai.Get(pai).GetPiece();
            PieceAnimation ani = new PieceAnimation(PieceAnimation.E_STATE.NORMAL, 0.1f);
            ani.SetPiceState(PieceAnimation.E_PIECE_STATE.NORMAL);
            piece.AddAmimation(ani);
        }


        GameSoundManager.instance.PlaySound(m_DropingPai);
        SingGameEventArgs args;
        if (bAllPass)
        {
            args = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_DONE_ALLPASS);
        }
        else
        {
            args = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_DONE);
        }
        GD.LOG(TAG, m_ID + " - DROPED ");
        m_DropingPai.LogInfo();        
        SetState(E_STATE.DROPED);
        args.m_Jokbo = m_DropingPai;
        Drop(m_DropingPai, bAllPass);
        DropErrCheck();
        UpdateLastPai(m_DropingPai);
        ResetSelectPaiList();
        if (bAllPass)
        {
            m_GameDealer.SendSingleGameEvent(this, args, 5f);
        }
        else
        {
            m_GameDealer.SendSingleGameEvent(this, args, 1.5f);
        }
        GameUIManager.instance.m_btnDrop.interactable = false;
        GameUIManager.instance.m_btnPass.interactable = false;
        GameUIManager.instance.SetCall(m_ePosition, 1.8f);
    }
    /// <summary>
    /// Only logs, never blocks: in TURN it reports a combination that compares lower than the
    /// dealer's last one, and in FIRST one that is not a valid combination.
    /// </summary>
    void DropErrCheck()
    {
        if (m_eState == E_STATE.TURN)
        {
            if (Jokbo.Compare(m_DropingPai, GameDealer.instance.m_LastPai) == -1)
            {                
                GD.E_LOG(TAG, m_ID + "낮은패를 내다니 에러다!");                
                m_DropingPai.LogInfo(true);
                GameDealer.instance.m_LastPai.LogInfo(true);
            }
        }
        else if (m_eState == E_STATE.FIRST)
        {
            if (m_DropingPai.m_eType == Jokbo.E_TYPE.NONE)
            {                
                GD.E_LOG(TAG, m_ID + "족보가 아닌걸 내다니 에러다!");                
                m_DropingPai.LogInfo(true);
                GameDealer.instance.m_LastPai.LogInfo(true);
            }
        }
    }

    /// <summary>
    /// Re-lays out the hand, adds the card to the selection, then re-checks whether the selection
    /// can be played.
    /// </summary>
    public void SelectPai(Pai pai)
    {
        SetPaiPosition(true);
        m_SeclectPai.Add(pai);
        CheckJokbo();        
    }

    public void DeselectPai(Pai pai)
    {
        SetPaiPosition(true);
        m_SeclectPai.Remove(pai);
        CheckJokbo();
    }

    /// <summary>
    /// Empties the selection and clears the select flag on every hand card, so that
    /// GetHandPaiPosition stops lifting them.
    /// </summary>
    public void ResetSelectPaiList()
    {        
        m_SeclectPai.RemoveRange(0, m_SeclectPai.Count);
        foreach (Pai p in m_HandPai)
        {
            p.GetPiece().m_bSelect = false;
        }
    }

    /// <summary>
    /// Checks the current selection and turns the Drop button on or off. In FIRST any valid
    /// combination is allowed. In TURN, with no last play any valid combination is allowed;
    /// otherwise it must have the same type and compare strictly higher (Compare returns 1), so an
    /// equal combination is refused.
    /// </summary>
    public void CheckJokbo()
    {
        GD.LOG(TAG, "CheckJokbo");
        Jokbo selectJokbo = Jokbo.CheckJokbo(m_SeclectPai);        
        m_SeclectPai.LogInfo();
        selectJokbo.LogInfo();
        
        // The last combination may be null, as the TURN branch allows; calling LogInfo on it would
        // then throw, so the log call is wrapped and only the message is printed.
        try
        {
             GameDealer.instance.m_LastPai.LogInfo();
        }catch(Exception e)
        {
            print(e.Message);
        }
        
        if (m_eState == E_STATE.FIRST)
        {
            if (selectJokbo.m_eType != Jokbo.E_TYPE.NONE)
            {
                m_DropingPai = selectJokbo;
                GameUIManager.instance.m_btnDrop.interactable = true;
            }
            else
            {
                GameUIManager.instance.m_btnDrop.interactable = false;
            }
        }
        else if (m_eState == E_STATE.TURN)
        {
            if (GameDealer.instance.m_LastPai == null)
            {
                if (selectJokbo.m_eType != Jokbo.E_TYPE.NONE)
                {
                    m_DropingPai = selectJokbo;
                    GameUIManager.instance.m_btnDrop.interactable = true;
                }
                else
                {
                    GameUIManager.instance.m_btnDrop.interactable = false;
                }
            }
            else if (selectJokbo.m_eType == GameDealer.instance.m_LastPai.m_eType && Jokbo.Compare(selectJokbo, GameDealer.instance.m_LastPai) == 1)
            {
                m_DropingPai = selectJokbo;
                GameUIManager.instance.m_btnDrop.interactable = true;
            }
            else
            {
                GameUIManager.instance.m_btnDrop.interactable = false;
            }
        }
    }

    /// <summary>
    /// Re-sorts the hand by suit and animates each card to its new slot over 0.2 s.
    /// </summary>
    public void SortByMuni()
    {
        m_HandPai.SortPaiByMuni();
        for(int i = 0; i < m_HandPai.Count; ++i)
        {
            SetPaiPositionMove(i, 0.2f);
        }
    }

    public void SortByNumber()
    {
        m_HandPai.SortPaiByNumber();
        for (int i = 0; i < m_HandPai.Count; ++i)
        {
            SetPaiPositionMove(i, 0.2f);
        }
    }

    /// <summary>
    /// Stores the amount and pushes the whole info object to the seat's UI.
    /// </summary>
    internal void SetMoney(long money)
    {
        m_GamePlayerInfo.m_Money = money;       
        m_PlayerUIManager.Set(m_GamePlayerInfo);
    }

    /// <summary>
    /// Scores the cards left in hand: the score is the card count doubled for each card numbered 2.
    /// For example 5 cards with two 2s give 5 · 2² = 20. It also resets the plus, minus and total
    /// scores that the later passes add to.
    /// </summary>
    internal void CalculateResult()
    {
        m_GamePlayerInfo.m_Two.Initialize(); // 2 초기화
        m_GamePlayerInfo.m_TwoCount = 0;
        for (int i = 0; i < m_HandPai.Count; ++i)
        {
            Pai p = m_HandPai[i];
            if (p.m_nNumber == 2)
            {
                // The suit of each 2 is written at the next free index, so m_Two needs room for
                // every 2 that can be in a hand.
                m_GamePlayerInfo.m_Two[m_GamePlayerInfo.m_TwoCount] = p.m_eMuni;
                m_GamePlayerInfo.m_TwoCount++;
            }
        }

        m_GamePlayerInfo.m_PaiCount = m_HandPai.Count;
        m_GamePlayerInfo.m_PaiScore = m_HandPai.Count * (int)Math.Pow(2, m_GamePlayerInfo.m_TwoCount);
        m_GamePlayerInfo.m_PlusScore = 0;
        m_GamePlayerInfo.m_MinusScore = 0;
        m_GamePlayerInfo.m_TotalScore = 0;
    }

    /// <summary>
    /// Compares this player's score with every player's, itself included (a zero difference adds
    /// nothing). For example, with a score of 5 against 20, 3 and 0, the plus is 15, the minus −2 +
    /// −5 = −7 and the total 8. The total times the stage betting price gives the money won or
    /// lost.
    /// </summary>
    internal void CalculateResult2()
    {
        List<GamePlayer> list = GameDealer.instance.PlayerList;
        foreach (GamePlayer p in list)
        {
            int d = p.m_GamePlayerInfo.m_PaiScore - m_GamePlayerInfo.m_PaiScore;
            if (d > 0)
            {
                m_GamePlayerInfo.m_PlusScore = m_GamePlayerInfo.m_PlusScore + d;
            }
            if (d < 0)
            {
                m_GamePlayerInfo.m_MinusScore = m_GamePlayerInfo.m_MinusScore + d;
            }
        }
        m_GamePlayerInfo.m_TotalScore = m_GamePlayerInfo.m_PlusScore + m_GamePlayerInfo.m_MinusScore;

        m_GamePlayerInfo.m_PlusMoney = m_GamePlayerInfo.m_TotalScore * GameDealer.instance.m_StageInfo.m_nBatiingPrice;
    }


	/// <summary>
	/// The network version of CalculateResult2: it only counts players flagged as joined, and it
	/// sets no money amount.
	/// </summary>
	internal void CalculateNet()
    {
        List<GamePlayer> list = GameDealer.instance.PlayerList;
        foreach (GamePlayer p in list)
        {
			if( p.bIsNetJoinUser )
			{
	            int d = p.m_GamePlayerInfo.m_PaiScore - m_GamePlayerInfo.m_PaiScore;
	            if (d > 0)
	            {
	                m_GamePlayerInfo.m_PlusScore = m_GamePlayerInfo.m_PlusScore + d;
	            }
	            if (d < 0)
	            {
	                m_GamePlayerInfo.m_MinusScore = m_GamePlayerInfo.m_MinusScore + d;
	            }
			}
        }
        m_GamePlayerInfo.m_TotalScore = m_GamePlayerInfo.m_PlusScore + m_GamePlayerInfo.m_MinusScore;
    }

    /// <summary>
    /// Reorders the hand while a card is dragged: once the piece passes the x of its left or right
    /// neighbour's slot, it swaps into that index. The card pushed into the old index is then
    /// animated there; for example a card dragged from 3 past slot 2 moves to index 2 and the
    /// former index-2 card slides to 3.
    /// </summary>
    internal void UpdateMouseDrag(Piece piece)
    {
        int index = m_HandPai.IndexOf(piece.pai);
        // Index 0 has no left neighbour, and a card not found in the hand gives −1, so the left
        // check is skipped in both cases.
        if (index > 0)
        {
            Vector3 left = GetHandPaiPosition(index - 1, true);
            if (left.x > piece.transform.position.x)
            {                
                m_HandPai.Remove(piece.pai);
                m_HandPai.Insert(index - 1, piece.pai);
                piece.m_bDragChange = true;
                SetPaiPositionMove(index, 0.1f);
            }
        }
        if (index < m_HandPai.Count - 1)
        {
            Vector3 right = GetHandPaiPosition(index + 1, true);
            if (right.x < piece.transform.position.x)
            {                
                m_HandPai.Remove(piece.pai);
                m_HandPai.Insert(index + 1, piece.pai);
                piece.m_bDragChange = true;
                SetPaiPositionMove(index, 0.1f);
            }
        }
    }

    /// <summary>
    /// Animates one hand card to its slot, with the NO_CHANGE piece state so that the move keeps
    /// the card's current highlight.
    /// </summary>
    void SetPaiPositionMove(int i, float time)
    {        
        Pai p = m_HandPai[i];
        if (p == null)
        {
            GD.E_LOG(TAG, "패가 없다니 에러");
        }
        if (p.m_Piece == null)
        {
            GD.E_LOG(TAG, "패 인스턴스가 없다니 에러");
        }        
        Vector3 newpos = GetHandPaiPosition(i, true);
        if (p.GetPiece().m_bDrag)
        {
            newpos.z = newpos.z - 0.1f;
        }        
        Piece piece = p.GetPiece();
        PieceAnimation ani = new PieceAnimation(PieceAnimation.E_STATE.MOVE, newpos, time);
        ani.SetSound(E_SOUND.SND_PAI_CREATE, PieceAnimation.E_SOUND_TYPE.END);
        ani.SetPiceState(PieceAnimation.E_PIECE_STATE.NO_CHANGE);
        piece.AddAmimation(ani);
    }

    /// <summary>
    /// Handles the turn timer for the user only: in FIRST the player cannot pass, so the lowest
    /// single is dropped automatically; in TURN the timeout is a pass.
    /// </summary>
    internal void TimeOver() 
    {
        if (m_eType == E_TYPE.USER)
        {
            if (m_eState == E_STATE.FIRST)
            {
                UserAutoDrop();
            }
            else if (m_eState == E_STATE.TURN)
            {
                UserPass();
            }
        }
    }

    /// <summary>
    /// Plays the lowest single from the real hand on the user's behalf, clearing any selection
    /// first, and notifies the dealer after 5 s for an all-pass or 2 s otherwise.
    /// </summary>
    public void UserAutoDrop()
    {
        Jokbo j = AI.GetLowSingle(m_HandPai);
        j.LogInfo();           
        ResetSelectPaiList();
        bool bAllPass = GameDealer.instance.IsAllPass(j, m_ePosition);
        Drop(j, bAllPass);
        GameSoundManager.instance.PlaySound(j);
        SingGameEventArgs args;
        if (bAllPass)
        {
            args = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_DONE_ALLPASS);
        }
        else
        {
            args = new SingGameEventArgs(SingGameEventArgs.E_ID.TURN_DONE);
        }
        args.m_Jokbo = j;
        SetState(E_STATE.DROPED);
        UpdateLastPai(j);
        if (bAllPass)
        {
            m_GameDealer.SendSingleGameEvent(this, args, 5f);
        }
        else
        {
            m_GameDealer.SendSingleGameEvent(this, args, 2f);
        }
        GameUIManager.instance.SetCall(m_ePosition, 1.8f);
        GameUIManager.instance.m_btnDrop.interactable = false;
        GameUIManager.instance.m_btnPass.interactable = false;
        GameUIManager.instance.SetCall(m_ePosition, 1.8f);
    }

	/// <summary>
	/// Fills an AI seat's display info. The item class is the number after the last '_' in the
	/// picture name, so "name_3" gives 3; a picture name without a numeric last part makes
	/// int.Parse throw.
	/// </summary>
	internal void SetInfo(AIInfo aIInfo)
    {
        m_GamePlayerInfo.m_strName = aIInfo.m_Name;
        m_GamePlayerInfo.m_Level = GameDealer.instance.m_StageInfo.m_nLevel;
        m_GamePlayerInfo.m_strPhotoUrl = aIInfo.m_Picture;
        string[] splitedStrings = aIInfo.m_Picture.Split('_');
        m_GamePlayerInfo.m_nItemClass = int.Parse(splitedStrings[splitedStrings.Length - 1]);
    }

	/// <summary>
	/// Fills the local user's display info from the stored login data and photo.
	/// </summary>
	internal void SetInfo()
    {
        m_GamePlayerInfo.m_Photo = GD.g_PhotoTexture;
        m_GamePlayerInfo.m_strName = LoginInfo.sNick;
        m_GamePlayerInfo.m_Level = LoginInfo.nLevel;
    }

	/// <summary>
	/// Applies a play sent by the server for any seat. It stops the timer and clears the selection,
	/// then treats a NONE combination as a pass and anything else as a drop using the server's
	/// all-pass flag.
	/// </summary>
	internal void DropFromNet(Jokbo j, bool bAllPass)
    {
		NumberPannel.instance.StopTimer();
        ResetSelectPaiList();
        if (j.m_eType == Jokbo.E_TYPE.NONE)
        {
            GameSoundManager.instance.PlayOneShot(E_SOUND.SND_PASS);
            GD.LOG(TAG, m_ID + " - PASSED ");
            SetState(E_STATE.PASSED);
            GameUIManager.instance.SetPass(m_ePosition, 0.1f);

            if (m_eType == E_TYPE.USER)
            {
                GameUIManager.instance.m_btnDrop.interactable = false;
                GameUIManager.instance.m_btnPass.interactable = false;
            }
        }
        else
        {            
            // The received cards are run through Jokbo.CheckJokbo to rebuild the full combination
            // from them before they are animated and compared.
            j = Jokbo.CheckJokbo(j);
            GD.LOG(TAG, m_ID + " - DROPED " + m_GamePlayerInfo.m_strName);
            j.LogInfo();
            SetState(E_STATE.DROPED);
            MakeDropingPai(j);
            GameSoundManager.instance.PlaySound(j);                        
            GameDealer.instance.IsAllPass(j, m_ePosition);
            Drop(j, bAllPass);
            DropErrCheck();
            UpdateLastPai(j);
            GameUIManager.instance.SetCall(m_ePosition, 1.8f);

            if (m_eType == E_TYPE.USER)
            {
                ResetSelectPaiList();
                GameUIManager.instance.m_btnDrop.interactable = false;
                GameUIManager.instance.m_btnPass.interactable = false;
            }

            // Stores the server's all-pass flag on the dealer for its later handling.
            GameDealer.instance.AllPassFlag = bAllPass;
        }
    }

    /// <summary>
    /// Records the combination to drop. For a NETPLAYER it also rewrites the first j.Count hand
    /// cards to the dropped cards' suit and number and refreshes their textures, so that those hand
    /// pieces show the dropped faces; this needs at least j.Count cards in hand.
    /// </summary>
    void MakeDropingPai(Jokbo j)
    {
        if (m_eType == E_TYPE.USER)
        {
            m_DropingPai = j;
        }
        else if (m_eType == E_TYPE.NETPLAYER)
        {
            m_DropingPai = j;
            for (int i = 0; i < j.Count; ++i)
            {
                m_HandPai[i].m_eMuni = j[i].m_eMuni;
                m_HandPai[i].m_nNumber = j[i].m_nNumber;
                m_HandPai[i].GetPiece().SetTexture(1f);
            }
        }
    }

	/// <summary>
	/// Takes a network user's profile into the seat, marks it as joined so that CalculateNet counts
	/// it, and refreshes the seat UI.
	/// </summary>
	internal void UpdateMultiInfo(UserInfo userInfo)
    {
        bIsNetJoinUser = true;
        m_GamePlayerInfo.m_strName = userInfo.strNickName;
        m_GamePlayerInfo.m_Money = userInfo.nMoney;
        m_GamePlayerInfo.m_Level = userInfo.nLevel;
        m_GamePlayerInfo.m_Sex = userInfo.nSex;
        m_GamePlayerInfo.m_strCharImg = userInfo.strCharImg;
        m_GamePlayerInfo.m_nItemClass = userInfo.nItemClass;
        m_GamePlayerInfo.m_strPhotoUrl = userInfo.strPhotoUrl;
        m_PlayerUIManager.Set(m_GamePlayerInfo);
    }

	/// <summary>
	/// Clears the joined flag and the seat UI; the cards are not touched, which is what ReSet does.
	/// </summary>
	internal void Reset()
    {
        bIsNetJoinUser = false;
        m_PlayerUIManager.Reset();        
    }

	internal void setExit(bool b)
    {
		m_PlayerUIManager.setExit( b );
	}

	/// <summary>
	/// Updates money and level both in the stored info and on the seat UI.
	/// </summary>
	internal void Set(long nGameMoney, short nLevel)
    {
        m_GamePlayerInfo.m_Money = nGameMoney;
        m_GamePlayerInfo.m_Level = nLevel;
        m_PlayerUIManager.Set(nGameMoney, nLevel);        
    }

	/// <summary>
	/// In the tutorial, cards the TutorialManager allows get the finger marker or the CHUCHUN
	/// highlight, depending on bFinger, and every other card is set back to NORMAL.
	/// </summary>
	internal void TutorialSelect(bool bFinger)
    {
        for (int i = 0; i < m_HandPai.Count; ++i)
        {
            Pai pai = m_HandPai[i];
            Piece piece = m_HandPai.Get(pai).GetPiece();
            if (TutorialManager.instance.isSelectablePieece(pai))
            {
                if (bFinger)
                {
                    piece.SetPieceState(PieceAnimation.E_PIECE_STATE.TUTORIAL_PAI);
                }
                else
                {
                    piece.SetPieceState(PieceAnimation.E_PIECE_STATE.CHUCHUN);
                }
            }
            else
            {                
                piece.SetPieceState(PieceAnimation.E_PIECE_STATE.NORMAL);
            }
        }
    }
}
