/*
 * Switches the main menu between views, with one canvas per E_VIEW_STATE. It records the previous
 * view and copies the current one into GD.g_CurrentView. SetPlayState swaps the enabled canvas and
 * updates the top bar. On a real change, it runs CloseState for the old view and ShowState for the
 * new one. The class also swaps menu and in-game UI with CanvasGroups, opens and closes popup
 * canvases, and sends sync packets when some of them close. The Escape key goes back to the lobby
 * or offers to quit.
 */
using UnityEngine;
using System.Collections;

class StateManager : MonoBehaviour
{
	const string TAG = "StateManager";
	/// <summary>
	/// Indexed by (int)E_VIEW_STATE, so each view in use needs a canvas at that index; ShowLobby
	/// treats slot 0 as the lobby canvas.
	/// </summary>
	public Canvas[] canvas = new Canvas[5]; 
	public E_VIEW_STATE ViewState = E_VIEW_STATE.NONE;
	private E_VIEW_STATE PrevViewState = E_VIEW_STATE.NONE;

	public Canvas CanvasLowerButtons;
	public Canvas CanvasMailBox;
	public Canvas CanvasAchieve;
	public Canvas CanvasRanking;
	public Canvas CanvasHowToPlay;
	public Canvas CanvasSetting;
	public CanvasGroup MainUI;
	public CanvasGroup GameUI;
	/// <summary>
	/// True while the in-game UI is shown; ExitPopup does nothing then.
	/// </summary>
	public bool m_bGameView = false;
	private bool b_ExitPopup = false;



	private static StateManager m_instance; 
	public static StateManager instance
	{
		get
		{
			if(!m_instance){
				m_instance = FindObjectOfType<StateManager>();
			}

			return m_instance;
		}
	}

	void Start()
	{
		// Every view canvas is disabled first, then the view saved in GD.g_CurrentView is
		// restored. When it is not NONE, SetPlayState already runs ShowState, so the open hooks
		// run once more on the following line.
		foreach (Canvas c in canvas)
			c.enabled = false;

		SetPlayState(GD.g_CurrentView); 
		ShowState ();
	}

	public void SetPlayState(E_VIEW_STATE state) 
	{
		PrevViewState = ViewState;
		ViewState = state;
		GD.g_CurrentView = ViewState;

		// NONE has no canvas slot, so it is never used as an index.
		if(PrevViewState != E_VIEW_STATE.NONE){
			canvas [(int)PrevViewState].enabled = false;
		}
		if(ViewState != E_VIEW_STATE.NONE){
			canvas [(int)ViewState].enabled = true;
			TopUIManaer.instance.UpdateUI(ViewState);
		}
		
		// Reselecting the current view skips the close and open hooks, so the store or character
		// view is not reopened. Lower buttons go off for every view change; ShowState turns them
		// back on only for LOBBY and SINGLE_GAME.
		if (PrevViewState != ViewState) {
			CanvasLowerButtons.enabled = false;
			CloseState ();
			ShowState ();
		}
	}

	/// <summary>
	/// Only the shop and character views need teardown when left; the other cases do nothing.
	/// </summary>
	void CloseState() {
		switch (PrevViewState) {
		case E_VIEW_STATE.LOBBY:
			break;
		case E_VIEW_STATE.SINGLE_GAME:
			break;
		case E_VIEW_STATE.MULTI_GAME:
			break;
		case E_VIEW_STATE.SHOP:
			StoreManager.instance.CloseStore();
			break;
		case E_VIEW_STATE.CHARACTER:
			CharacterUIManager.instance.CloseCharacter();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Lobby re-enables the lower buttons and asks for post and trophy counts when a socket exists;
	/// multi resets its UI and requests the channel list and mode info.
	/// </summary>
	void ShowState() {
		switch (ViewState) {
		case E_VIEW_STATE.LOBBY:
			CanvasLowerButtons.enabled = true;
			LobbyUIManager.instance.Close();
			if(SocketManager.gameSocket != null )
			{
				SocketManager.SendPacket( COMM_MSG.CSR_CP_POST_COUNT);
				SocketManager.SendPacket( COMM_MSG.CSR_CP_TROPHY_CONFIRM_COUNT);
			}
			GD.LOG("ViewState", "LOBBY");
			break;
		case E_VIEW_STATE.SINGLE_GAME:
			CanvasLowerButtons.enabled = true;
			GD.LOG("ViewState", "SINGLE_GAME");
			break;
		case E_VIEW_STATE.MULTI_GAME:
			MultiUIManager.instance.Reset();
			ChannelManager.instance.RequestList();
			SocketManager.SendPacket(COMM_MSG.CSR_LP_MULTI_MODE_INFO);
			GD.LOG("ViewState", "MULTI_GAME");
			break;
		case E_VIEW_STATE.SHOP:
			StoreManager.instance.OpenStore();
			GD.LOG("ViewState", "E_PLAY_SHOP");
			break;
		case E_VIEW_STATE.CHARACTER:
			CharacterUIManager.instance.OpenCharacter();
			GD.LOG("ViewState", "E_PLAY_CHARACTER");
			break;
		default:
			break;
		}
	}

	public void SetLobbyState() 
	{
		SetPlayState(E_VIEW_STATE.LOBBY);
	}

	public void SetMultiGameState() 
	{
		SetPlayState(E_VIEW_STATE.MULTI_GAME);
	}
	public void SetSingleGameState() 
	{
		SetPlayState(E_VIEW_STATE.SINGLE_GAME);
	}

	public void SetShopState()
	{
		SetPlayState(E_VIEW_STATE.SHOP);
	}

	public void SetCharacterState() 
	{
		SetPlayState(E_VIEW_STATE.CHARACTER);
	}
	
	internal void SetGameState() {
		m_bGameView = true;
		// Menu and game UI are hidden by alpha and raycast blocking rather than by disabling, so
		// both stay active.
		MainUI.alpha = 0.0f;
		MainUI.blocksRaycasts = false;
		GameUI.alpha = 1.0f;
		GameUI.blocksRaycasts = true;
		ChattingUIManager.instance.Reset();
		GameDealer.instance.PlayGame();
		BGMManager.instance.SetGameBGM();
	}
	
	internal void SetMainState(bool bNoti) {
		// Returning to the menu clears the game type and stops every coroutine on this component
		// before restoring the menu UI and music.
		GD.g_GameType = E_GAME_TYPE.NO_PLAY;
		m_bGameView = false;
		StopAllCoroutines();
		MainUI.alpha = 1.0f;
		MainUI.blocksRaycasts = true;
		GameUI.alpha = 0.0f;
		GameUI.blocksRaycasts = false;
		BGMManager.instance.SetMenuBGM();
		switch (ViewState) {
		case E_VIEW_STATE.LOBBY:
			break;
		case E_VIEW_STATE.SINGLE_GAME:
			break;
		// If the player is still on the multi view, its list and mode info are refreshed as on
		// entry.
		case E_VIEW_STATE.MULTI_GAME:
			MultiUIManager.instance.Reset();
			ChannelManager.instance.RequestList();
			SocketManager.SendPacket(COMM_MSG.CSR_LP_MULTI_MODE_INFO);
			GD.LOG("ViewState", "MULTI_GAME");
			break;
		case E_VIEW_STATE.SHOP:
			break;
		default:
			break;
		}

		if( bNoti )
		{
			// Two thresholds: money at or below 0 gets one message, and money from 1 to 9,999 gets
			// the other; for example, 5000 gets the second.
			if( LoginInfo.GameMoney <= 0 )
			{
				BoxMessage boxMessage = new BoxMessage(MyLocalize.Get("게임머니를 모두 잃으셨습니다."), BoxMessage.E_MSG_TYPE.OK );
				MessageBoxManager.instance.AddMessage( boxMessage );
			}
			else if( LoginInfo.GameMoney < 10000 )
			{
				BoxMessage boxMessage = new BoxMessage(MyLocalize.Get("10,000골드 이하 입장불가."), BoxMessage.E_MSG_TYPE.OK );
				MessageBoxManager.instance.AddMessage( boxMessage );
			}
		}
	}

	public void OpenMailBox()
	{
		CanvasMailBox.enabled = true;
		MailBoxManager.instance.OpenMailBox();
	}

	public void CloseMailBox()
	{
		// Closing the mailbox resyncs post count, game money and the dia count, since mail can
		// change them.
		SocketManager.SendPacket( COMM_MSG.CSR_CP_POST_COUNT);
		SocketManager.SendPacket( COMM_MSG.CSR_CP_GAME_MONEY_SYNC);
		SocketManager.SendPacket( COMM_MSG.CSR_CP_DIA_COUNT);
		CanvasMailBox.enabled = false;
	}

	public void OpenAchieve()
	{
		CanvasAchieve.enabled = true;
		AchieveManager.instance.OpenAchieve();
	}
	
	public void CloseAchieve()
	{
		// The language is set on the common packet before the trophy, money and dia sync requests
		// are sent.
		COMMON_PACKET.Set( GD.GetLang() );
		SocketManager.SendPacket(COMM_MSG.CSR_CP_TROPHY_CONFIRM_COUNT);
		SocketManager.SendPacket(COMM_MSG.CSR_CP_GAME_MONEY_SYNC);
		SocketManager.SendPacket( COMM_MSG.CSR_CP_DIA_COUNT);
		CanvasAchieve.enabled = false;
	}

	public void OpenRanking()
	{
		CanvasRanking.enabled = true;
		RankingUIManager.instance.OpenRanking();
	}

	public void CloseRanking()
	{
		CanvasRanking.enabled = false;
	}

	public void OpenHowToPlay()
	{
		CanvasHowToPlay.enabled = true;
		HowToPlayUIManager.instance.OpenHowToPlay();
	}

	public void CloseHowToPlay()
	{
		CanvasHowToPlay.enabled = false;
	}
	
	public void OpenSetting()
	{
		CanvasSetting.enabled = true;
		SettingUIManager.instance.OpenSetting();
	}
	
	public void CloseSetting()
	{
		CanvasSetting.enabled = false;
	}

	void Update()
	{
		// Escape in the lobby asks to quit; from game, multi, shop or character it returns to the
		// lobby; other views ignore it.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			switch(ViewState)
			{
			case E_VIEW_STATE.LOBBY:
				StartCoroutine(ExitPopup());
				break;
			case E_VIEW_STATE.SINGLE_GAME:
			case E_VIEW_STATE.MULTI_GAME:
			case E_VIEW_STATE.SHOP:
			case E_VIEW_STATE.CHARACTER:
				SetPlayState( E_VIEW_STATE.LOBBY );
				break;
			default:
				break;
			}
				
		}
	}
	
	internal IEnumerator ExitPopup()
	{
		// The flag stops repeated Escape presses from stacking dialogs; the app quits only when
		// the answer is YES.
		if( !b_ExitPopup )
		{
			if(m_bGameView)
				yield break;

			b_ExitPopup = true;
			BoxMessage boxMessage = new BoxMessage(MyLocalize.Get("게임을 종료하시겠습니까?"), BoxMessage.E_MSG_TYPE.YES_NO );
			yield return StartCoroutine(MessageBoxManager.instance.AddMessageCoroutine(boxMessage));
			if( boxMessage.m_eReturn == BoxMessage.E_MSG_RETRUN.YES )
			{
				ExitGame();
			}
			b_ExitPopup = false;
		}
	}

	void ExitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Shows or hides the lower buttons, the lobby canvas in slot 0 and the top bar together.
	/// </summary>
	internal void ShowLobby(bool b)
	{
		CanvasLowerButtons.enabled = b;
		canvas[0].enabled = b;
		TopUIManaer.instance.Show(b);
	}
}
