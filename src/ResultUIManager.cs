/*
 * Drives the end-of-round result screen. Awake finds four player panels, the tile price display,
 * three buttons, the level-up panel and the countdown, then hides the canvas. UpdateUI or
 * UpdateUIMulti starts ShowUIAni, which sets the buttons for the game type, waits, shows the
 * canvas with a countdown, and then fills the player panels. ReStartGame and OnClickExit hide the
 * screen. Depending on game type, play state and a 10000 money threshold, they then restart, wait
 * or leave.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResultUIManager : MonoBehaviour {

	public List<PlayerResultUIManager> m_PlayerUIManagers;
	public ImageFont m_TilePrice;
	private Button m_ButtonAgin;
	private Button m_ButtonNext;
	private Button m_ButtonExit;

	private PanelLevelUp m_PanelLevelUp;
	private PanelAchie m_PanelAchie;
	private ResultCounter m_ResultCounter;

	private static ResultUIManager m_instance;
	/// <summary>
	/// Looked up lazily with FindObjectOfType on first use, and again whenever the cached object
	/// has been destroyed.
	/// </summary>
	public static ResultUIManager instance
	{
		get
		{
			if(!m_instance){
				m_instance = FindObjectOfType<ResultUIManager>();
			}
			return m_instance;
		}
	}

	internal int	m_nBonusType1;
	internal int	m_nBonusType2;
	internal int	m_nBonusType3;
	internal long	m_nBonusAbility1;
	internal long	m_nBonusAbility2;
	internal long	m_nBonusAbility3;
	private bool m_bLevelUp = false;
	private bool m_bMisson = false;

	// Use this for initialization
	void Awake () {
		m_PlayerUIManagers = new List<PlayerResultUIManager>();
		// The panels are added in order Player1 to Player4 because ShowUIAni pairs list index i
		// with GameDealer's PlayerList[i].
		m_PlayerUIManagers.Add(transform.FindChild("Layout_Players").FindChild("Panel_Player1").GetComponent<PlayerResultUIManager>());
		m_PlayerUIManagers.Add(transform.FindChild("Layout_Players").FindChild("Panel_Player2").GetComponent<PlayerResultUIManager>());
		m_PlayerUIManagers.Add(transform.FindChild("Layout_Players").FindChild("Panel_Player3").GetComponent<PlayerResultUIManager>());
		m_PlayerUIManagers.Add(transform.FindChild("Layout_Players").FindChild("Panel_Player4").GetComponent<PlayerResultUIManager>());
		m_TilePrice = transform.FindChild("Panel_Tile").GetComponent<ImageFont>();
		m_ButtonAgin = transform.FindChild("Button_Again").GetComponent<Button>();
		m_ButtonNext = transform.FindChild("Button_Next").GetComponent<Button>();
		m_ButtonExit = transform.FindChild("Button_Exit").GetComponent<Button>();
		m_PanelLevelUp = transform.FindChild("Panel_LevelUp").GetComponent<PanelLevelUp>();
		m_PanelAchie = transform.FindChild("Panel_Achie").GetComponent<PanelAchie>();
		m_ResultCounter = transform.FindChild("Image_Counter").GetComponent<ResultCounter>();
		// The canvas starts hidden; only Show enables it.
		transform.GetComponent<Canvas>().enabled = false;
	}
	
	void Start () {
	}

	internal void Show()
	{
		transform.GetComponent<Canvas>().enabled = true;
		m_ButtonExit.enabled = true;
		GameUIManager.instance.SetReadyCounter(false);
		// Showing re-enables the Exit button component, which OnClickExit disables, and starts a
		// 9-second result counter.
		m_ResultCounter.SetTimer(9.0f);
	}

	internal void Hide()
	{
		m_ResultCounter.ReSetTimer();
		transform.GetComponent<Canvas>().enabled = false;
	}

	internal void Close()
	{		
		ReStartGame();
	}

	internal void UpdateUI(bool levelup, bool misson)
	{
		StartCoroutine( ShowUIAni(levelup, misson ));
	}

	internal IEnumerator ShowUIAni(bool levelup, bool misson)
	{
		m_TilePrice.SetValue( GameDealer.instance.m_StageInfo.m_nBatiingPrice );
		// Button layout by game type: tutorial hides both buttons, challenge with the user at rank
		// 0 shows only Next, multi shows only Again, and any other type shows only Again.
		if( GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL )
		{
			m_ButtonAgin.gameObject.SetActive( false );
			m_ButtonNext.gameObject.SetActive( false );
		}
		else if( GD.g_GameType == E_GAME_TYPE.SINGLE_CHALLENGE 
		        && GameDealer.instance.PlayerUser.m_GamePlayerInfo.m_Rank == 0 )
		{
			m_ButtonAgin.gameObject.SetActive( false );
			m_ButtonNext.gameObject.SetActive( true );
		}
		else if( GD.g_GameType == E_GAME_TYPE.MULTY )
		{
			m_ButtonAgin.gameObject.SetActive( true );
			m_ButtonNext.gameObject.SetActive( false );
			if( GameDealer.instance.PlayerUser.m_PlayerUIManager.GetExit() )
			{
				// In multi, Again stays visible but becomes non-interactable when the user's panel
				// reports an exit; MyButton is told the same state so its look matches.
				m_ButtonAgin.interactable = false;
				m_ButtonAgin.GetComponent<MyButton>().SetEnable(m_ButtonAgin.interactable);
			}
			else
			{
				m_ButtonAgin.interactable = true;
				m_ButtonAgin.GetComponent<MyButton>().SetEnable(m_ButtonAgin.interactable);
			}
		}
		else
		{
			m_ButtonAgin.gameObject.SetActive( true );
			m_ButtonNext.gameObject.SetActive( false );
		}
		
		// Panels are reset before the delay, so old values are cleared while the canvas is still
		// hidden.
		foreach( PlayerResultUIManager pUI in m_PlayerUIManagers )
		{
			pUI.ResetValue();
		}
		
		// The screen appears 3 seconds after the call; with a level-up, player results start
		// filling 1.5 seconds later still.
		yield return new WaitForSeconds( 3.0f );
		
		Show();
		
		if( levelup )
		{
			GameSoundManager.instance.PlayOneShot(E_SOUND.SND_LEVELUP);
			m_PanelLevelUp.Show(LoginInfo.nLevel);
			yield return new WaitForSeconds( 1.5f );
			m_PanelLevelUp.Hide();
		}

		if( GD.g_GameType != E_GAME_TYPE.MULTY )
		{
			ChattingUIManager.instance.AddResult();
		}

		foreach( PlayerResultUIManager pUI in m_PlayerUIManagers )
		{
			if(GD.g_GameType != E_GAME_TYPE.MULTY)
			{
				// Outside multi, each panel is bound to the player at its own list index; in
				// multi, panels keep whatever player they already have.
				pUI.SetPlayer(GameDealer.instance.PlayerList[m_PlayerUIManagers.IndexOf(pUI)]);
			}
			pUI.UpdateUIStart();
						
		}
		if(GD.g_GameType != E_GAME_TYPE.MULTY)
		{
			ChattingUIManager.instance.AddResultLine();
		}
	}

	public void ReStartGame()
	{
		GameUIManager.instance.ReStartGame();
		CameraManager.instance.ResetAnimation();
		Hide();
		
		// Multi: if already EXITED the game exits; otherwise a user with money below 10000, such
		// as 9,999, sends a leave packet, moves to EXITWAIT and stops here; anyone else moves to
		// WAIT.
		if( GD.g_GameType == E_GAME_TYPE.MULTY )
		{
			if( GameDealer.instance.m_EPlayState == GameDealer.E_PLAYSTATE.EXITED)
			{
				GameDealer.instance.ExitGame();
			}
			else
			{
				if( LoginInfo.GameMoney < 10000 )
				{
					Hide();
					SocketManager.SendPacket( COMM_MSG.CSR_LB_LEAVE);
					GameDealer.instance.m_EPlayState = GameDealer.E_PLAYSTATE.EXITWAIT;
					
					return;
				}
				
				GameDealer.instance.m_EPlayState = GameDealer.E_PLAYSTATE.WAIT;
			}
		}
		else
		{
			// Retry New Room
			if( GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL )
			{
				GameDealer.instance.ExitGame();
			}
			else
			{
				if( LoginInfo.GameMoney < 10000 )
				{
					GameDealer.instance.ExitGame();
					return;
				}
				
				GameDealer.instance.m_EPlayState = GameDealer.E_PLAYSTATE.WAIT;
				m_ResultCounter.ReSetTimer();
				StartCoroutine( GameDealer.instance.StartGame() );
			}
		}
	}

	public void OnClickExit()
	{
		// Exit follows the same exit paths as ReStartGame but without the money check; multi only
		// leaves locally once the state is already EXITED, else it asks the server first.
		if( GD.g_GameType == E_GAME_TYPE.MULTY ){
			if(GameDealer.instance.m_EPlayState == GameDealer.E_PLAYSTATE.EXITED){
				Hide();
				GameDealer.instance.ExitGame();
			}
			else{
				Hide();
				SocketManager.SendPacket( COMM_MSG.CSR_LB_LEAVE);
				GameDealer.instance.m_EPlayState = GameDealer.E_PLAYSTATE.EXITWAIT;
			}
		}else{
			Hide();
			GameDealer.instance.ExitGame();
		}
		// Runs after every branch; Show turns the Exit button component back on.
		m_ButtonExit.enabled = false;
	}

	internal void Reset() {
		foreach(PlayerResultUIManager pUI in m_PlayerUIManagers) {
			pUI.Reset();
		}
	}

	internal void UpdateUI() {
	    
	}
	
	internal void UpdateUIMulti() {
		// Replays the level-up and mission flags stored by the eight-argument Setbonus; both are
		// false until that overload is called.
		StartCoroutine( ShowUIAni(m_bLevelUp, m_bMisson));
	    
	}

	internal void SetExitReservation(bool b) {
		// While an exit is reserved, the Again button component is disabled.
		m_ButtonAgin.enabled = !b;
	}

	internal void Setbonus(int nBonusType1, int nBonusType2, int nBonusType3, long nBonusAbility1, long nBonusAbility2, long nBonusAbility3)
	{
		// Only stores the three bonus types and amounts in the internal fields; nothing is shown
		// here.
		m_nBonusType1 = nBonusType1;
		m_nBonusType2 = nBonusType2;
		m_nBonusType3 = nBonusType3;
		m_nBonusAbility1 = nBonusAbility1;
		m_nBonusAbility2 = nBonusAbility2;
		m_nBonusAbility3 = nBonusAbility3;
	}

	internal void Setbonus(bool bLevelup, bool bMisson, int nBonusType1, int nBonusType2, int nBonusType3, long nBonusAbility1, long nBonusAbility2, long nBonusAbility3)
	{
		// Same as the six-argument overload but also keeps the flags that UpdateUIMulti later
		// passes to ShowUIAni.
		m_bLevelUp = bLevelup;
		m_bMisson = bMisson;
		m_nBonusType1 = nBonusType1;
		m_nBonusType2 = nBonusType2;
		m_nBonusType3 = nBonusType3;
		m_nBonusAbility1 = nBonusAbility1;
		m_nBonusAbility2 = nBonusAbility2;
		m_nBonusAbility3 = nBonusAbility3;
	}

	internal void SortPlayer()
	{
	}

}
