/*
 * Runs the shop list. Each tab handler clears the rows, records the shop type and asks the server
 * for that type's list. AddStoreItem builds one StoreItem row per entry and reuses objects parked
 * in a pool. OpenStore and CloseStore start and stop the SOOMLA billing service, and the
 * three-argument BuyItem turns a finished store purchase back into a server buy packet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soomla.Store;

public class StoreManager : MonoBehaviour 
{
	/// <summary>
	/// Each value is cast to int and sent as the list request, so changing a number changes which
	/// list is asked for.
	/// </summary>
	enum ShopType
	{
		DIA_N_GOLD = 1,
		FREE = 3,
		ITEM = 6,
		CHARATER = 20
	};
		
	private static StoreManager m_instance = null;

	private List<GameObject> m_StoreItemList = null;

	public GameObject prefab = null;
	public GameObject pool = null;

	private Scrollbar scrollbar = null;

	ShopType m_ShopType = ShopType.DIA_N_GOLD;

	/// <summary>
	/// Finds the scene's StoreManager on first use and caches it; Unity's null check also finds it
	/// again after the cached one is destroyed.
	/// </summary>
	public static StoreManager instance 
	{
		get 
		{
			if(!m_instance) 
			{
				m_instance = FindObjectOfType(typeof(StoreManager)) as StoreManager;
			}
			return m_instance;
		}
	}
	
	public void Awake()
	{
		m_StoreItemList = new List<GameObject>();
		scrollbar = transform.parent.FindChild("Scrollbar").GetComponent<Scrollbar>();
	}

	internal void Reset()
	{
		m_StoreItemList.RemoveRange(0, m_StoreItemList.Count);
		
		// Always takes child 0, because SetParent moves it out of this transform; childCount falls
		// by one each pass until no rows remain.
		while(transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);

			child.gameObject.SetActive(false);
			child.SetParent(pool.transform);
		}
	}

	internal void AddStoreItem(long nItemIdx, string strSKU, int nLvLow, 
	                           string strItemName, string strItemDesc, int nItemType, 
	                           long nGold, long nDia, int nCnt, long nMoney,
	                           string strIconName, string strStartDate, string strEndDate, int nDate)
	{
		GameObject item;

		if(pool.transform.childCount == 0)
		{
			item = Instantiate(prefab) as GameObject;
		}
		else
		{
			item = pool.transform.GetChild(0).gameObject;
			item.gameObject.SetActive(true);
		}

        StoreItem storeItem = item.GetComponent<StoreItem>();
        storeItem.Set(nItemIdx, strSKU, nLvLow, strItemName, strItemDesc, nItemType, nGold, nDia, nCnt, nMoney, strIconName, strStartDate, strEndDate, nDate);

		// SetParent keeps world scale by default, so the local scale is set back to 1 after the
		// row moves under this layout.
		item.transform.SetParent(transform);
		item.transform.localScale = new Vector3(1f, 1f, 1f);
		m_StoreItemList.Add(item);
	}

	internal void BuyItem()
	{
		// Only the free tab acts here, clearing its rows and requesting the same list again. A
		// purchase on any other tab leaves the rows as they are.
		if(m_ShopType == ShopType.FREE)//free
		{
			Reset();														//상점 갱신 요청
			COMMON_PACKET.Set((int)m_ShopType);								//무료 상품
			SocketManager.SendPacket(COMM_MSG.CSR_CP_SHOP_LIST);
			LoadingCircleManager.instance.AddWait("SHOP_LIST");
		}
	}

	internal void BuyError(short nResult)
	{
		// Result 90 gets its own message; every other code shares the generic failure text.
		switch(nResult)
		{
		case 90:	//다이아 부족
            MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("다이아 부족하여 구입 실패.")));
            break;
		default:	//기타실패
            MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("아이템 구입에 실패.")));
			break;
		}
	}

	
	internal void OpenStore()
	{
		Reset();
		m_ShopType = ShopType.DIA_N_GOLD;
		COMMON_PACKET.Set((int)ShopType.DIA_N_GOLD);														//일반 상품
		SocketManager.SendPacket(COMM_MSG.CSR_CP_SHOP_LIST);
		LoadingCircleManager.instance.AddWait("SHOP_LIST");
		// Billing is started only here and stopped only in CloseStore.
		SoomlaStore.StartIabServiceInBg();
	}



	internal void CloseStore()
	{
		SoomlaStore.StopIabServiceInBg();
	}

	/// <summary>
	/// OnClickDiaGold : 다이아+골드 탭 선택시 (기본)
	/// </summary>
	public void OnClickDiaGold()
	{
		Reset();
		// m_ShopType is set before the request because BuyItem() checks it to decide whether to
		// refresh the list.
		m_ShopType = ShopType.DIA_N_GOLD;
		COMMON_PACKET.Set((int)ShopType.DIA_N_GOLD);														//일반 상품
		SocketManager.SendPacket(COMM_MSG.CSR_CP_SHOP_LIST);
		LoadingCircleManager.instance.AddWait("SHOP_LIST");
	}

	/// <summary>
	/// OnClickItem : 아이템 탭 선택시
	/// </summary>
	public void OnClickItem()
	{
		Reset();
		m_ShopType = ShopType.ITEM;
		COMMON_PACKET.Set((int)ShopType.ITEM);														//기원석으로 구매
		SocketManager.SendPacket(COMM_MSG.CSR_CP_SHOP_LIST);
		LoadingCircleManager.instance.AddWait("SHOP_LIST");
	}

	/// <summary>
	/// OnClickCharater : 캐릭터 탭 선택시
	/// </summary>
	public void OnClickCharater()
	{
		Reset();
		m_ShopType = ShopType.CHARATER;
		COMMON_PACKET.Set((int)ShopType.CHARATER);														//캐릭터 구매
		SocketManager.SendPacket(COMM_MSG.CSR_CP_SHOP_LIST);
		LoadingCircleManager.instance.AddWait("SHOP_LIST");
	}
	
	/// <summary>
	/// OnClickFree : 무료상품 탭 선택시
	/// </summary>
	public void OnClickFree()
	{
		Reset();
		m_ShopType = ShopType.FREE;
		COMMON_PACKET.Set((int)ShopType.FREE);														//무료 상품
		SocketManager.SendPacket(COMM_MSG.CSR_CP_SHOP_LIST);
		LoadingCircleManager.instance.AddWait("SHOP_LIST");
	}

	internal void AddDone()
	{
		// Puts the list scrollbar at its middle position, 0.5 on the 0 to 1 range.
		scrollbar.value = 0.5f;
	}

	internal void BuyItem(string ItemId , string strOrderId, string payload)
	{
        // Stays empty when ItemId is not in the table, and the buy packet is still sent with that
        // empty SKU.
        string strSku = string.Empty;
		
		// 원스토어 상품코드 확인.
		switch(ItemId)
		{
		case "Dia_30":
			strSku = "DM1";
			break;
		case "Dia_165":		
			strSku = "DM2";
			break;
		case "Dia_345":
			strSku = "DM3";
			break;
		case "Dia_900":
			strSku = "DM4";
			break;
		case "Dia_1875":
			strSku = "DM5";
			break;
		case "Dia_3900":
			strSku = "DM6";
			break;
		case "Dia_1000":
			strSku = "DM7";
			break;
		}
		
        print("strSku:"+strSku+" strOrderId:"+strOrderId+" Int64.Parse(payload):"+payload+" LoginInfo.sWeb:"+LoginInfo.sWeb);
        // long.Parse throws if the payload is not a whole number, and then nothing is sent.
        CSR_CP_BUY_ITEM.Set(strSku, strOrderId, long.Parse(payload), LoginInfo.sWeb);
		SocketManager.SendPacket(COMM_MSG.CSR_CP_BUY_ITEM);
		LoadingCircleManager.instance.AddWait("BUY_ITEM");
	}
}
