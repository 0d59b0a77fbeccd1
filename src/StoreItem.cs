/*
 * Displays one shop entry and starts its purchase. Awake caches the child UI pieces by fixed
 * hierarchy paths. Set stores the item's fields, splits the minute count into days, hours and
 * minutes, then redraws at once through UpdateUI, so Set must run after Awake. OnClickBuy sends
 * cash items (type 3) to the SOOMLA store by mapping the SKU to a store item ID, and sends every
 * other type to the game server as a buy packet.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour
{

    /// <summary>
    /// Values run 0 to 6 in declaration order and are cast to int for SetImageIndex, so reordering
    /// them changes the index each case sends.
    /// </summary>
    private enum SUBICON
    {
		SUBICON_GOLD = 0,
		SUBICON_DIA,
		SUBICON_KRW,
		SUBICON_USD,
		SUBICON_JPY,
		SUBICON_CNY,
		SUBICON_NONE
	};

	private long m_nItemIdx = 0;
	private string m_strSKU = null;

	private int m_nLvLow = 0;
	private string m_strItemName = null;
	private string m_strItemDesc = null;
	private int m_nItemType = 0;

	private long m_nGold = 0;
	private long m_nDia = 0;
	private int m_nCnt = 0;
	private long m_nMoney = 0;

	private string m_strStartDate = null;
	private string m_strIconName = null;
	private string m_strEndDate = null;
	private int m_nDate = 0;

	private int m_day = 0;
	private int m_hour = 0;
	private int m_min = 0;

	private Image m_ImageIcon = null;
    private Text m_TextSubject = null;
	private Text m_TextLimit = null;
    private Text m_TextContents = null;
    private Text m_TextPrice = null;

	private ImageSelecter m_ImagePrice = null;

	private GameObject objButtonBuy = null;
	private GameObject objTimeLimit = null;
	private GameObject objPanel_Price = null;

	/// <summary>
	/// Every path below must exist in the prefab; a missing child makes FindChild return null, and
	/// the chained call then throws.
	/// </summary>
	public void Awake()
	{
		m_ImageIcon = transform.FindChild("Panel_Icon").FindChild("Image_Icon").GetComponent<Image>();
		m_TextSubject = transform.FindChild("Panel_Text").FindChild("Panel_TextTop").FindChild("Text_Title").GetComponent<Text>();

		m_TextPrice = transform.FindChild("Panel_Text").FindChild("Panel_TextTop").FindChild("Panel_Price").FindChild("Text_Price").GetComponent<Text>();
		m_ImagePrice = transform.FindChild("Panel_Text").FindChild("Panel_TextTop").FindChild("Panel_Price").FindChild("Image_Icon").GetComponent<ImageSelecter>();

		m_TextLimit = transform.FindChild("Panel_Right").FindChild("Panel_TimeLimit").FindChild("Text").GetComponent<Text>();
		m_TextContents = transform.FindChild("Panel_Text").FindChild("Panel_TextBottom").FindChild("Text").GetComponent<Text>();
	
		objButtonBuy = transform.FindChild("Panel_Right").FindChild("Button_Buy").gameObject;
		objTimeLimit = transform.FindChild("Panel_Right").FindChild("Panel_TimeLimit").gameObject;
		objPanel_Price = transform.FindChild("Panel_Text").FindChild("Panel_TextTop").FindChild("Panel_Price").gameObject;
	}

	internal void Set(long nItemIdx, string strSKU, int nLvLow, 
		string strItemName, string strItemDesc, int nItemType, 
		long nGold, long nDia, int nCnt, long nMoney,
		string strIconName, string strStartDate, string serEndDate, int nDate)
	{
        m_nItemIdx = nItemIdx;
		m_strSKU = strSKU;
		m_nLvLow = nLvLow;
		m_strItemName = strItemName;
		m_strItemDesc = strItemDesc;
		m_nItemType = nItemType;
		m_nGold = nGold;
		m_nDia = nDia;
		m_nCnt = nCnt;
		m_nMoney = nMoney;
		m_strIconName = strIconName;
		m_strStartDate = strStartDate;
		m_strEndDate = serEndDate;
		m_nDate = nDate;

		// Splits the minute count using 1440 minutes per day and 60 per hour. Example: 1565 gives
		// 1 day with 125 left over, then 2 hours and 5 minutes.
		if(nDate > 0)
		{
			int nMinute = nDate;
			
			m_day = nMinute / 1440;														//시간(분)
			nMinute -= m_day * 1440;
			
			m_hour = nMinute / 60;
			nMinute -= m_hour * 60;
			m_min = nMinute;

		}
		else
		{
			// A count of zero or less clears all three parts, so a reused pooled row shows no
			// leftover time.
			m_day = 0;															//시간(분)
			m_hour = 0;
			m_min = 0;
		}

		GD.LOG("MailItem",
			"m_nItemIdx:"+m_nItemIdx+"\n"+
			"m_strSKU:"+m_strSKU+"\n"+
			"m_nLvLow:"+m_nLvLow+"\n"+
			"m_strItemName:"+m_strItemName+"\n"+
			"m_strItemDesc:"+m_strItemDesc+"\n"+
			"m_nItemType:"+m_nItemType+"\n"+
			"m_nGold:"+m_nGold+"\n"+
			"m_nDia:"+m_nDia+"\n"+
			"m_nCnt:"+m_nCnt+"\n"+
			"m_nMoney:"+m_nMoney+"\n"+
			"m_strIconName:"+strIconName+"\n"+
			"m_strStartDate:"+m_strStartDate+"\n"+
			"m_strEndDate:"+m_strEndDate+"\n"+
			"m_day:"+m_day+"\n"+
			"m_hour:"+m_hour+"\n"+
			"m_min:"+m_min
			);
		UpdateUI();
	}
	

	private void UpdateUI()
	{
		// Picks the price icon. Type 3 uses a currency chosen from the device language, falling
		// back to dollars. Type 4 always uses the diamond. Any other type uses gold if positive,
		// else diamond if positive, else the blank index.
		switch(m_nItemType)
		{
		case 3://캐시
			switch(Application.systemLanguage)
			{
			case SystemLanguage.Korean:
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_KRW);
				break;
			case SystemLanguage.Japanese:
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_JPY);
				break;
			case SystemLanguage.English:
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_USD);
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_CNY);
				break;
			default :
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_USD);
				break;
			}
			break;
		case 4:
			m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_DIA);
			break;
		default :
			if(m_nGold > 0)
			{
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_GOLD);
			}
			else if(m_nDia > 0)
			{
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_DIA);
			}
			else
			{
				m_ImagePrice.SetImageIndex((int)SUBICON.SUBICON_NONE);
			}
			break;
		}
		#region 가격 표시
		// The whole price panel, icon included, is hidden only when the money is exactly zero;
		// negative values still show it.
		if(m_nMoney == 0)
		{
			objPanel_Price.SetActive(false);
		}
		else
		{
			objPanel_Price.SetActive(true);
		}
		#endregion

		#region 아이콘 표시
		Sprite iconImage;
		
		// Icons load by name from a Resources folder; when no sprite has that name, Load returns
		// null and the Default sprite is used.
		iconImage = Resources.Load<Sprite>("Image/Common/ICon/Store/"+m_strIconName);
		
		if(iconImage != null)
		{
			m_ImageIcon.sprite = iconImage;
		}
		else
		{
			m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Store/"+"Default");
		}
		#endregion

        m_TextSubject.text = m_strItemName;
		m_TextContents.text = m_strItemDesc;

		// Days appear only when there is at least one: 1565 minutes gives 1d 2:05, while 125 gives
		// 2:05. D2 pads the minutes to two digits.
		m_TextLimit.text = (m_day > 0) ? 
			string.Format("{0}d {1}:{2:D2}", m_day, m_hour, m_min) : 
				string.Format("{0}:{1:D2}", m_hour, m_min);
		
		#region 가격 표시

		m_TextPrice.text = GD.ToCommaString(m_nMoney);
		#endregion

		// A positive minute count hides the buy button and shows the time-limit panel; zero or
		// less does the reverse.
		if(m_nDate > 0)
		{
			objButtonBuy.SetActive(false);
			objTimeLimit.SetActive(true);
		}
		else
		{
			objButtonBuy.SetActive(true);
			objTimeLimit.SetActive(false);
		}
	}

	public void OnClickBuy()
	{
		// Cash items go through the SOOMLA store, with the item index as the payload string.
		// StoreManager.BuyItem with three strings maps the store ID back to the same SKU and
		// parses a payload with long.Parse.
		if(m_nItemType == 3)
		{
			// 원스토어 상품코드 확인.
			try
			{
				// An SKU missing from this table matches no case, so nothing is bought and no
				// error is shown.
				switch(m_strSKU)
				{
				case "DM1":
					Soomla.Store.StoreInventory.BuyItem("Dia_30" , m_nItemIdx.ToString());
					break;
				case "DM2":
					Soomla.Store.StoreInventory.BuyItem("Dia_165" , m_nItemIdx.ToString());
					break;
				case "DM3":
					Soomla.Store.StoreInventory.BuyItem("Dia_345" , m_nItemIdx.ToString());
					break;
				case "DM4":
					Soomla.Store.StoreInventory.BuyItem("Dia_900" , m_nItemIdx.ToString());
					break;
				case "DM5":
					Soomla.Store.StoreInventory.BuyItem("Dia_1875" , m_nItemIdx.ToString());
					break;
				case "DM6":
					Soomla.Store.StoreInventory.BuyItem("Dia_3900" , m_nItemIdx.ToString());
					break;
				case "DM7":
					Soomla.Store.StoreInventory.BuyItem("Dia_1000" , m_nItemIdx.ToString());
					break;
				}
			}
			catch(System.Exception e)
			{ 
				// Exceptions from the store call are only printed, and the player sees no message.
				print(e.Message);
			}
		}
		else
		{
			// Non-cash items go straight to the server with an empty order ID, and a BUY_ITEM wait
			// is registered with the loading indicator.
			CSR_CP_BUY_ITEM.Set(m_strSKU,string.Empty, m_nItemIdx, LoginInfo.sWeb);
			SocketManager.SendPacket(COMM_MSG.CSR_CP_BUY_ITEM);
			LoadingCircleManager.instance.AddWait("BUY_ITEM");
		}
	}
}
