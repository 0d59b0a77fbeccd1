/*
 * Drives the counter badges on the message and achievement buttons, caching each badge object in
 * Awake.
 */
using UnityEngine;

public class LowerButtonsUIManager : MonoBehaviour
{
	private static LowerButtonsUIManager m_instance = null;
	public static LowerButtonsUIManager instance
	{
		get {
			if(m_instance == null) {
				m_instance = GameObject.FindObjectOfType<LowerButtonsUIManager>();
			}
			return m_instance;
		}
	}

	private GameObject m_MailCounter;
	private GameObject m_AchieveCounter;

	void Awake()
	{
		m_MailCounter = transform.FindChild("Button_Message").FindChild("Panel_Counter").gameObject;
		m_AchieveCounter = transform.FindChild("Button_Achieve").FindChild("Panel_Counter").gameObject;
	}

	internal void SetPostCount(int nListCount)
	{
		// Zero or a negative count hides the badge, and larger counts are capped at 99 for
		// display, so 150 shows as 99.
		if(nListCount > 0) {
			m_MailCounter.SetActive(true);
			if(nListCount > 99) {
				nListCount = 99;
			}
			m_MailCounter.GetComponent<ImageFont>().SetValue(nListCount);
		} else {
			m_MailCounter.SetActive(false);
		}
	}

	internal void SetTrophyCount(int nListCount)
	{
		// Same show, clamp and hide rule as SetPostCount, applied to the achievement badge.
		if(nListCount > 0) {
			m_AchieveCounter.SetActive (true);
			if (nListCount > 99) {
				nListCount = 99;
			}
			m_AchieveCounter.GetComponent<ImageFont>().SetValue(nListCount);
		} else {
			m_AchieveCounter.SetActive(false);
		}
	}
}
