/*
 * Lists table and tile items with the same pooled-row scheme as the character ticket list.
 * OnClickItem records the chosen index and sends an equip request. RecvCharacterPackSet then
 * stores that index in LoginInfo and refreshes every row's equipped marker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TableTileUIManager : MonoBehaviour
{
	private static TableTileUIManager m_instance;
	private List<GameObject>	m_ItemList;
	
	public GameObject			prefab;
	public GameObject			pool;
	
	public static TableTileUIManager instance
	{
		get{
			if( !m_instance ){
				m_instance = FindObjectOfType( typeof(TableTileUIManager) ) as TableTileUIManager;
			}
			return m_instance;
		}
	}
	
	public void Awake() {
		m_ItemList = new List<GameObject> ();
	}
	
	internal void AddTilePackList(long nIdx, long nItemIdx, string strItemName, string strItemDesc, string strIconName) {
		GameObject item;
		if (pool.transform.childCount == 0) {
			item = Instantiate (prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
		}else {
			item = pool.transform.GetChild (0).gameObject;
			item.gameObject.SetActive (true);
		}
		
		item.GetComponent<TableTileItem> ().Set (nIdx, nItemIdx, strItemName, strItemDesc, strIconName);
		
		item.transform.SetParent (this.transform);
		item.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		m_ItemList.Add (item);
	}
	
	internal void RecvCharacterPackSet() {
		
		// Indices below 950 count as tables and also refresh the table theme; 950 and above count
		// as tiles. So 120 sets Table and 950 sets Tile.
		if (m_ClickItemIdx < 950) {
			LoginInfo.Table = m_ClickItemIdx;
			TableUIManager.instance.SetTableThema();
		}else {
			LoginInfo.Tile = m_ClickItemIdx;
		}
		
		EquipUpdate();
	}
	
	private void EquipUpdate() {
		Debug.Log ("tile : " + LoginInfo.Tile + "table : " + LoginInfo.Table);
		// Only rows currently under this transform are updated; a pooled row refreshes its marker
		// in Set when reused.
		for (int i = 0; i < this.transform.childCount; i++) {
			Transform t = this.transform.GetChild (i);
			t.GetComponent<TableTileItem> ().EquipUpdate ();
		}
	}
	
	internal void Reset ()
	{
		m_ItemList.Clear();
		
		while (this.transform.childCount > 0) {
			Transform t = this.transform.GetChild (0);
			t.gameObject.SetActive (false);
			t.SetParent (pool.transform);
		}
	}
	long m_ClickItemIdx;
	internal void OnClickItem (long nItemIdx)
	{
		// RecvCharacterPackSet takes no parameter and reads this stored index to know which item
		// was equipped.
		m_ClickItemIdx = nItemIdx;
		COMMON_PACKET.Set (nItemIdx);
		SocketManager.SendPacket (COMM_MSG.CSR_CP_TILE_PACK_SET);
	}
	
	public void OnClickExit() {
		LobbyUIManager.instance.OnClickTableTileExit ();
	}
}
