/*
 * Starts game modes by resetting the dealer, setting the global game type and moving the state
 * manager into play, and also pumps and shuts down the socket layer. The string overload of
 * SingleGameStart turns a type name into the enum and runs the coroutine that applies the tutorial
 * and challenge checks.
 */
using UnityEngine;
using System.Collections;

public class MainUIManager : MonoBehaviour
{
	private const string TAG = "MainUIManager";
	private static MainUIManager m_instance = null;
	public static MainUIManager instance {
		get {
			if(m_instance == null) {
				m_instance = FindObjectOfType<MainUIManager>();
			}
			return m_instance;
		}
	}

	CanvasGroup	m_CanvasGroup = null;

	void Awake()
	{
		m_CanvasGroup = this.GetComponent<CanvasGroup>();
	}

	void Start () {
	}

	public void MultyGameStart()
	{
		GameDealer.instance.GameReset ();
		GD.g_GameType = E_GAME_TYPE.MULTY;
		StateManager.instance.SetGameState();
		ChattingUIManager.instance.AddJoinMe();
	}

	public void DemoGameStart()
	{
		GameDealer.instance.GameReset();
		GD.g_GameType = E_GAME_TYPE.DEMO;
	}

	// 게임타입만 정하고 실제 게임 시작은 코루틴으로 만든다.
	public	void SingleGameStart(string eGameType)
	{
		GameDealer.instance.GameReset();

		// Compares the name with every value from NO_PLAY through MAX inclusive.
		// "SINGLE_CHALLENGE" starts that coroutine, while an unknown name only resets the dealer.
		for(E_GAME_TYPE type = E_GAME_TYPE.NO_PLAY; type <= E_GAME_TYPE.MAX; ++type) {
			if(eGameType.Equals(type.ToString())) {
				StartCoroutine(SingleGameStart(type));
			}
		}
	}

	public	IEnumerator SingleGameStart(E_GAME_TYPE eGameType)
	{
		bool bStart = true;

		GD.g_GameType = eGameType;
		// 연습모드는 팝업을 띄워
		if(eGameType == E_GAME_TYPE.SINGLE_TUTORIAL && SingleModeInfo.nTraining == 1) {
			// 연습 모드로 시작하겠는지 물어본다.
			BoxMessage boxMessage = new BoxMessage(MyLocalize.Get("연습모드를 실행하시겠습니까?"), BoxMessage.E_MSG_TYPE.YES_NO);
			// Waits for the yes/no box to close; NO sets bStart to false, so the game state is not
			// entered.
			yield return StartCoroutine(MessageBoxManager.instance.AddMessageCoroutine(boxMessage));
			if(boxMessage.m_eReturn == BoxMessage.E_MSG_RETRUN.NO) {
				bStart = false;
			}
		}

		// The challenge needs at least 10000 gold: 9999 shows an OK box and stays put, while 10000
		// enters the game state.
		if(bStart) {
			// 챌린지 도전의 경우 최소 금액 체크
			if(eGameType == E_GAME_TYPE.SINGLE_CHALLENGE && LoginInfo.GameMoney < 10000) {
				// 10,000 골드 이하 입장불가.
				BoxMessage boxMessage = new BoxMessage(MyLocalize.Get("10,000골드 이하 입장불가."), BoxMessage.E_MSG_TYPE.OK);
				MessageBoxManager.instance.AddMessage(boxMessage);
			} else {
				StateManager.instance.SetGameState();
			}
		}
	}

	void Update()
	{
		// Polls the socket layer once per frame.
		SocketManager.Update ();
	}

	void OnDestroy()
	{
	}

	void OnApplicationQuit()
	{
		SocketManager.Destroy();
		GD.LOG(TAG, "SocketManager was destroyed");
	}
	
	public void TestGameMoneyUp()
	{
		SingleModeInfo.nGameCount++;
		CSR_LP_SINGLE_MODE_UPDATE.Set (SingleModeInfo.nGameCount, 0, 1, 0,10000);
		SocketManager.SendPacket (COMM_MSG.CSN_LP_SINGLE_MODE_UPDATE);
	}

	public void SetBlocksRaycassts(bool b)
	{
		m_CanvasGroup.blocksRaycasts = b;
	}
}
