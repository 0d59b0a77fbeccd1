/*
 * Holds one mail row's post and item indices, subject, contents and icon name, and fills its child
 * UI from them. When the receive button is clicked it sends a confirm request for that post.
 * MailBoxManager looks rows up by m_nPostIdx.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailItem : MonoBehaviour
{
	private const string ICON_GOLD		= "GOLD.PNG";
	private const string ICON_DIA		= "DIA.PNG";
	private const string ICON_CHANGE	= "CHANGE.PNG";
	private const string ICON_SETITEM	= "SETITEM.PNG";

	[HideInInspector]
	public	long		m_nPostIdx;
	[HideInInspector]
	public	long		m_nItemIdx;
	[HideInInspector]
	public	string		m_strSubject;
	[HideInInspector]
	public	string		m_strContents;
	[HideInInspector]
	public	string		m_strIcon;
	
	private ImageSelecter	m_ImageIcon;
	private Text			m_TextSubject;
	private Text			m_TextLimit;
	private Text			m_TextContents;

	public void Awake() {
		m_ImageIcon		= transform.FindChild("Panel_Icon").FindChild("Image_Icon").GetComponent<ImageSelecter>();
		m_TextSubject	= transform.FindChild("Panel_Text").FindChild("Panel_TextTop").FindChild("Text_Title").GetComponent<Text>();
		m_TextLimit		= transform.FindChild("Panel_Text").FindChild("Panel_TextTop").FindChild("Panel_Limit").FindChild("Text").GetComponent<Text>();
		m_TextContents	= transform.FindChild("Panel_Text").FindChild("Panel_TextBottom").FindChild("Text").GetComponent<Text>();
	}

	internal void Set(long nPostIdx, long nItemIdx, string strSubject, string strContents ,string strIcon)
	{
		// Values are stored first so that UpdateUI and OnClickReceve work from the fields rather
		// than from the arguments.
		m_nPostIdx	= nPostIdx;
		m_nItemIdx	= nItemIdx;
		m_strSubject= strSubject;
		m_strContents= strContents;
		m_strIcon	= strIcon;

		GD.LOG("MailItem", string.Concat(
								"m_nPostIdx:", m_nPostIdx, "\n",
								"m_nItemIdx:", m_nItemIdx, "\n",
								"m_strSubject:", m_strSubject, "\n",
								"m_strContents:", m_strContents, "\n",
								"m_strIcon:", m_strIcon, "\n"));

		UpdateUI();
	}

	private void UpdateUI()
	{
		// An exact, case-sensitive match on the icon file name picks the image index: GOLD.PNG is
		// 0, DIA.PNG 1, CHANGE.PNG 2 and SETITEM.PNG 3, and any other value, such as gold.png or
		// null, falls to 4.
		switch(m_strIcon) {
		case ICON_GOLD:
			m_ImageIcon.SetImageIndex(0);
			break;
		case ICON_DIA:
			m_ImageIcon.SetImageIndex(1);
			break;
		case ICON_CHANGE:
			m_ImageIcon.SetImageIndex(2);
			break;
		case ICON_SETITEM:
			m_ImageIcon.SetImageIndex(3);
			break;
		default:
			m_ImageIcon.SetImageIndex(4);
			break;
		}

		m_TextSubject.text  = m_strSubject;
			
		m_TextContents.text = m_strContents;
	}

	/// <summary>
	/// 받기 버튼 클릭함수.
	/// </summary>
	public	void OnClickReceve()
	{
		// The post index is staged with COMMON_PACKET.Set before the send, the same
		// Set-then-SendPacket order used by the other requests here.
		COMMON_PACKET.Set(m_nPostIdx);
		SocketManager.SendPacket(COMM_MSG.CSR_CP_POST_CONFIRM);
		LoadingCircleManager.instance.AddWait("POST_CONFIRM");
	}
}
