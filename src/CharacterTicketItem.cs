/*
 * One row in the character ticket list. Set fills the icon, name and count labels from server data
 * and keeps the item index. The two button handlers pass that index to CharacterTicketUIManager to
 * request opening one or ten tickets.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterTicketItem : MonoBehaviour
{
	private Image					m_Icon;
	private Text					m_Name;
	private Text					m_Count;
	private Text					m_ButtonCount1;
	private Text					m_ButtonCountN;
	
	private long					m_nItemIdx;

	/// <summary>
	/// Every child path must exist in the row prefab; a missing one leaves FindChild with null and
	/// the chained GetComponent throws.
	/// </summary>
	public void Awake() {
		m_Icon = transform.FindChild("Panel_Icon").FindChild("Image_Icom").GetComponent<Image>();
		m_Name = transform.FindChild("Layout_Text").FindChild("Text").GetComponent<Text>();
		m_Count = transform.FindChild("Layout_Text").FindChild("Panel_Num").FindChild("Text_Num").GetComponent<Text>();
		m_ButtonCount1 = transform.FindChild("ButtonOpenOne").FindChild("Text").GetComponent<Text>();
		m_ButtonCountN = transform.FindChild("ButtonOpenTen").FindChild("Text").GetComponent<Text>();
		m_nItemIdx = 0;
	}

	internal void Set (long nIdx, long nItemIdx, long nValue, int nLvTop, int nLvLow, string strItemName, string strItemDesc, string strIconName) {
		m_nItemIdx = nItemIdx;
		// Falls back to the Default store icon when no sprite exists under the given icon name.
		Sprite sprite = Resources.Load<Sprite>("Image/Common/ICon/Store/" + strIconName);
		if(sprite != null) {
			m_Icon.sprite = sprite;
		}
		else {
			m_Icon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Store/Default");
		}
		m_Name.text = strItemName;
		m_Count.text = nValue + MyLocalize.Get("개");

		m_ButtonCount1.text = "1" + MyLocalize.Get("개");
		// The multi-open label is capped at ten: a count of 7 shows 7, a count of 25 shows 10.
		m_ButtonCountN.text = (nValue > 10 ? "10" : nValue.ToString()) + MyLocalize.Get("개");

		GD.LOG ("CharacterTicketItem", nIdx + ":" + nItemIdx+ ":" + nValue+ ":" + nLvTop+ ":" + nLvLow+ ":" + strItemName+ ":" + strItemDesc+ ":" + strIconName);
	}

	public void OnClickOpenOne() {
		// The popup title is set to this row's name and the subtitle is blanked before the request
		// goes out. Show later copies both onto the popup.
		CharacterTicketPopupManager.instance.m_strTitle = m_Name.text;
		CharacterTicketPopupManager.instance.m_strSubTitle = string.Empty;
		CharacterTicketUIManager.instance.OnClickOpenOne(m_nItemIdx);
	}

	public void OnClickOpenTen() {
		CharacterTicketUIManager.instance.OnClickOpenTen(m_nItemIdx);
	}
}
