/*
 * Lists character ticket packs and sends open requests. Rows are reused from deactivated children
 * of pool, or instantiated from prefab when the pool is empty; Reset returns every row to the
 * pool. AddCharacterPackInjectDone shows the reveal popup with the collected characters and
 * requests the pack list again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharacterTicketUIManager : MonoBehaviour
{
	private static CharacterTicketUIManager m_instance;
	private List<GameObject>	m_ItemList;
	
	public GameObject			prefab;
	public GameObject			pool;
	
	public static CharacterTicketUIManager instance
	{
		get{
			if( !m_instance ){
				m_instance = FindObjectOfType( typeof(CharacterTicketUIManager) ) as CharacterTicketUIManager;
			}
			return m_instance;
		}
	}
	
	public void Awake() {
		m_ItemList = new List<GameObject> ();
		
	}
	
	internal void AddCharacterPackList(long nIdx, long nItemIdx, long nValue,int nLvTop, int nLvLow, string strItemName, string strItemDesc, string strIconName) {
		GameObject item;
		// Reuses the first pooled row when one exists; the prefab is instantiated only when the
		// pool is empty.
		if (pool.transform.childCount == 0) {
			item = Instantiate (prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
		}else {
			item = pool.transform.GetChild (0).gameObject;
			item.gameObject.SetActive (true);
		}
		
		item.GetComponent<CharacterTicketItem> ().Set (nIdx, nItemIdx, nValue, nLvTop, nLvLow, strItemName, strItemDesc, strIconName);
		
		item.transform.SetParent (this.transform);
		item.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		m_ItemList.Add (item);
	}
	
	internal void AddCharacterPackInject(int nMaxClass, int nItemClass, string strIconName) {
		CharacterTicketPopupManager.instance.AddItem (nMaxClass, nItemClass, strIconName);
	}
	
	/// <summary>
	/// The popup is shown before the rows are pooled and the list is requested, using the same
	/// selector value 1 as LobbyUIManager's character ticket list.
	/// </summary>
	internal void AddCharacterPackInjectDone() {
		CharacterTicketPopupManager.instance.Show ();
		
		Reset ();
		
		COMMON_PACKET.Set (1);
		SocketManager.SendPacket (COMM_MSG.CSR_CP_CHARACTER_PACK_LIST);
	}
	
	internal void Reset() {
		m_ItemList.Clear();
		
		// Always takes child 0, because SetParent removes that child from this transform and
		// childCount drops until the loop ends.
		while (this.transform.childCount > 0) {
			Transform t = this.transform.GetChild (0);
			t.gameObject.SetActive (false);
			t.SetParent (pool.transform);
		}
	}

	public void OnClickExit() {
		LobbyUIManager.instance.OnClickCharaterTicketExit ();
	}

	long m_ClickItemIdx;
	internal void OnClickOpenOne (long nItemIdx)
	{
		// Requests opening one ticket of this item and registers a CharacterTicket wait on the
		// loading circle.
		CSR_CP_CHARACTER_PACK_INJECT.Set (nItemIdx, 1);
		SocketManager.SendPacket (COMM_MSG.CSR_CP_CHARACTER_PACK_INJECT);
		LoadingCircleManager.instance.AddWait ("CharacterTicket"); 
	}
	
	internal void OnClickOpenTen (long nItemIdx)
	{
		CSR_CP_CHARACTER_PACK_INJECT.Set (nItemIdx, 10);
		SocketManager.SendPacket (COMM_MSG.CSR_CP_CHARACTER_PACK_INJECT);
		LoadingCircleManager.instance.AddWait ("CharacterTicket"); 
	}
}
