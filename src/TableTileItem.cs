/*
 * One table or tile entry. Set stores the item index, refreshes the equipped marker and loads the
 * icon. A click passes the index to TableTileUIManager to equip it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableTileItem : MonoBehaviour
{
	private Image				m_Icon;
	private Image				m_Equip;
	private Text				m_Name;
	
	private long				m_nItemIdx;
	
	public void Awake() {
		m_Icon = transform.FindChild("Image_Icon").GetComponent<Image>();
		m_Equip = transform.FindChild("Image_Equip").GetComponent<Image>();
		m_Name = transform.FindChild("Text_Name").GetComponent<Text>();
		m_nItemIdx = 0;
	}

	internal void Set (long nIdx, long nItemIdx, string strItemName, string strItemDesc, string strIconName) {
		m_nItemIdx = nItemIdx;
		// Runs after m_nItemIdx is updated, so a reused pooled row shows the marker for its new
		// item.
		EquipUpdate();
		
		Sprite sprite = Resources.Load<Sprite>("Image/Common/ICon/Store/" + strIconName);
		if(sprite != null) {
			m_Icon.sprite = sprite;
		}
		else {
			m_Icon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Store/Default");
		}
		m_Name.text = strItemName;

		GD.LOG ("TableTileItem", nIdx + ":" + nItemIdx+ ":" + strItemName+ ":" + strItemDesc+ ":" + strIconName);
	}

	public void OnClickItem() {
		TableTileUIManager.instance.OnClickItem(m_nItemIdx);
	}
	
	internal void EquipUpdate() {
		// The marker shows when this item is either the current table or the current tile in
		// LoginInfo.
		if (LoginInfo.Tile == m_nItemIdx || LoginInfo.Table == m_nItemIdx) {
			m_Equip.enabled = true;
		}else {
			m_Equip.enabled = false;
		}
	}
} 
