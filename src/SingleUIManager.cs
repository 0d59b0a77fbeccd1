/*
 * Shows the single-mode record panel. Init caches the text and image components in Awake, and
 * UpdateUI writes the current SingleModeInfo values into them each time it is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 싱글모드 UI관리자.
/// </summary>
public class SingleUIManager : MonoBehaviour {
	private Text m_TextRecord;
	private Text m_TextWinningCount;
	private	ImageSelecter	m_ISTraining;
	private Text m_TextChallengeLevel;
	private Text m_TextTotalGameMoney;
	
	private static SingleUIManager m_instance = null;
	public static SingleUIManager instance {
		get {
			if(m_instance == null) {
				m_instance = FindObjectOfType<SingleUIManager>();
			}
			return m_instance;
		}
	}

	void Awake () {
		Init();
	}
	
	void Start () {
	}

	/// <summary>
	/// Each path is looked up once, so a renamed child under Panel_Left or Panel_Right fails here
	/// in Awake rather than later in UpdateUI.
	/// </summary>
	void Init () {
		m_TextRecord		= transform.FindChild("Panel_Left").FindChild("Image_Record").FindChild("Text_Record").GetComponent<Text>();
		m_TextWinningCount		= transform.FindChild("Panel_Left").FindChild("Image_WinningCount").FindChild("Text_WinningCount").GetComponent<Text>();
		m_ISTraining		= transform.FindChild("Panel_Right").FindChild("Image_Trainning").FindChild("Image_Training").GetComponent<ImageSelecter>();
		m_TextChallengeLevel= transform.FindChild("Panel_Right").FindChild("Image_ChallengeLevel").FindChild("Text_ChallengeLevel").GetComponent<Text>();
		
		// UpdateUI fills this text with a comma-grouped number followed by "Gold". It also sets
		// the training image to index 1 when nTraining is above 0 and to index 0 otherwise.
		m_TextTotalGameMoney = transform.FindChild("Panel_Left").FindChild("Image_EarnGold").FindChild("Text_EarnGold").GetComponent<Text>();
	}

	/// <summary> 갱신 </summary>
	public	void UpdateUI()
	{
		// 전체 통산 기록 게임수 승수
		m_TextRecord.text		= string.Format(MyLocalize.Get("N전N승(싱글)"), SingleModeInfo.nGameCount, SingleModeInfo.nWinCount);
		// 연속승리
		m_TextWinningCount.text		= string.Format(MyLocalize.Get("N연승"), SingleModeInfo.nWinningCount);
		// 연습모드
		m_ISTraining.SetImageIndex(SingleModeInfo.nTraining > 0 ? 1 : 0);
		// 너비스타 달성상황 (폰트 없음)
		m_TextChallengeLevel.text = SingleModeInfo.DestroyCount + "/" + SingleModeInfo.nDestroyTotal;
		// 누적 획득골드
		m_TextTotalGameMoney.text	= GD.ToCommaString(SingleModeInfo.nTotalGameMoney) + "Gold";
	}
}
