/*
 * Switches the lobby between the table/tile, character ticket and VIP panels. Each opener shows
 * only its own panel, resets that panel's manager, requests a list where one exists and hides the
 * banner. Each exit hides its panel and shows the banner again. Close hides all three panels and
 * leaves the banner alone.
 */
using UnityEngine;

public class LobbyUIManager : MonoBehaviour
{
	private static LobbyUIManager m_instance;
	
	private GameObject m_objTableTile;
	private GameObject m_objCharacterTicket;
	private GameObject m_objVip;
	
	public static LobbyUIManager instance
	{
		get{
			if( !m_instance ){
				m_instance = FindObjectOfType( typeof(LobbyUIManager) ) as LobbyUIManager;
			}
			return m_instance;
		}
	}
	
	public void Awake() {
		m_objTableTile = this.transform.FindChild ("Panel_TableTile").gameObject;
		m_objCharacterTicket = this.transform.FindChild ("Panel_CharacterTicket").gameObject;
		m_objVip = this.transform.FindChild ("Panel_Vip").gameObject;
		
		// All three panels start hidden until an open handler runs.
		m_objTableTile.SetActive (false);
		m_objCharacterTicket.SetActive (false);
		m_objVip.SetActive (false);
	}
	
	public void OnClickTableTile() {
		m_objTableTile.SetActive (true);
		m_objCharacterTicket.SetActive (false);
		m_objVip.SetActive (false);
		
		TableTileUIManager.instance.Reset ();
		
		// Both list requests send CSR_CP_CHARACTER_PACK_LIST. Only the COMMON_PACKET value
		// differs: 2 here and 1 for character tickets.
		COMMON_PACKET.Set (2);
		SocketManager.SendPacket (COMM_MSG.CSR_CP_CHARACTER_PACK_LIST);
		
		BannerUIManager.instance.Show (false);
	}
	
	public void OnClickCharaterTicket() {
		m_objTableTile.SetActive (false);
		m_objCharacterTicket.SetActive (true);
		m_objVip.SetActive (false);
		
		CharacterTicketUIManager.instance.Reset ();
		
		COMMON_PACKET.Set (1);
		SocketManager.SendPacket (COMM_MSG.CSR_CP_CHARACTER_PACK_LIST);
		
		BannerUIManager.instance.Show (false);
	}
	
	public void OnClickVip() {
		m_objTableTile.SetActive (false);
		m_objCharacterTicket.SetActive (false);
		m_objVip.SetActive (true);
		
		// VIP sends no list request; only its manager's Reset runs.
		VipUIManager.instance.Reset ();
		
		BannerUIManager.instance.Show (false);
	}
	
	internal void OnClickTableTileExit ()
	{
		m_objTableTile.SetActive (false);
		
		BannerUIManager.instance.Show (true);
	}
	
	internal void OnClickCharaterTicketExit ()
	{
		m_objCharacterTicket.SetActive (false);
		
		BannerUIManager.instance.Show (true);
	}
	
	internal void OnClickVipExit ()
	{
		m_objVip.SetActive (false);
		
		BannerUIManager.instance.Show (true);
	}
	
	internal void Close ()
	{
		m_objTableTile.SetActive (false);
		m_objCharacterTicket.SetActive (false);
		m_objVip.SetActive (false);
	}
}
