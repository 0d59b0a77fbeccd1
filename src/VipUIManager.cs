/*
 * Finds itself lazily as a singleton. Its exit button asks LobbyUIManager to hide the VIP panel
 * and restore the banner.
 */
using UnityEngine;

public class VipUIManager : MonoBehaviour
{
	private static VipUIManager m_instance;
	
	public static VipUIManager instance
	{
		get{
			if( !m_instance ){
				m_instance = FindObjectOfType( typeof(VipUIManager) ) as VipUIManager;
			}
			return m_instance;
		}
	}

	internal void Reset() {
		
	}

	public void OnClickExit() {
		LobbyUIManager.instance.OnClickVipExit();
	}
}
