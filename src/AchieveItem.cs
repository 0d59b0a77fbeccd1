/*
 * Displays one achievement row in a Unity UI list. Awake caches the row's child widgets by fixed
 * hierarchy paths, Set stores the achievement's data and redraws, and OnClickReceve asks the
 * server to confirm the reward. UpdateUI reads only the stored fields, so every redraw goes
 * through Set. The row's right side shows a receive button, a completion overlay or a progress
 * bar, chosen from the state flag and from the value compared with the maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AchieveItem : MonoBehaviour {

	/// <summary>
	/// Public but kept out of the Inspector; it is the index OnClickReceve sends to the server.
	/// </summary>
	[HideInInspector]
	public long m_nTrophyIdx = 0;
    string m_strSubject;
    string m_strContents;
    string m_strIcon;
    long m_nMax = 0;
    long m_nValue = 0;
    /// <summary>
    /// 1 means completed; any other value makes UpdateUI compare m_nValue with m_nMax instead.
    /// </summary>
    int m_nState = 0;
    /// <summary>
    /// Matched against the SUBICON_ constants to pick the reward icon frame.
    /// </summary>
    int m_nItemType = 0;
    long m_nItemValue = 0;

    
    Image m_ImageIcon;
    ImageSelecter m_ImageIconLev;

    Text m_TextSubject;
    Text m_TextContents;

    ImageSelecter m_ImageSubIcon;
    Text m_TextSubValue;

    GameObject Panel_Complete;
    GameObject Button_Receve;
    GameObject Panel_Progress;
    

    
    /// <summary>
    /// Item-type codes that UpdateUI maps to ImageSelecter frames 0 to 3; any other type gets frame
    /// 4.
    /// </summary>
    const int SUBICON_GOLD = 4;
    const int SUBICON_DIA = 3;
    const int SUBICON_CHANGE = 5;
    const int SUBICON_SETITEM = 6;

    /// <summary>
    /// Icon names that share one trophy background and differ only by the level badge frame, 1 to
    /// 8.
    /// </summary>
    const string ICON_2001 = "icon_2001";
    const string ICON_2002 = "icon_2002";
    const string ICON_2003 = "icon_2003";
    const string ICON_2004 = "icon_2004";
    const string ICON_2005 = "icon_2005";
    const string ICON_2006 = "icon_2006";
    const string ICON_2007 = "icon_2007";
    const string ICON_2008 = "icon_2008";
    public void Awake()
    {
        // Every path below is fixed, so a renamed or missing child makes FindChild return null and
        // the chained call throw. The prefab hierarchy must match, and Set relies on these
        // references being cached before its first call.
        m_ImageIcon = transform.FindChild("Panel_Item").FindChild("Panel_Icon").FindChild("Image_Icon").GetComponent<Image>();
        m_ImageIconLev = transform.FindChild("Panel_Item").FindChild("Panel_Icon").FindChild("Image_Icon").FindChild("Image_Lev").GetComponent<ImageSelecter>();
        m_TextSubject = transform.FindChild("Panel_Item").FindChild("Panel_Text").FindChild("Panel_TextTop").FindChild("Text_Title").GetComponent<Text>();
        m_TextContents = transform.FindChild("Panel_Item").FindChild("Panel_Text").FindChild("Panel_TextBottom").FindChild("Text").GetComponent<Text>();
        m_ImageSubIcon = transform.FindChild("Panel_Item").FindChild("Panel_Right").FindChild("Panel_SubIcon").FindChild("Image_Icon").GetComponent<ImageSelecter>();
        m_TextSubValue = transform.FindChild("Panel_Item").FindChild("Panel_Right").FindChild("Panel_SubIcon").FindChild("Text").GetComponent<Text>();
        Button_Receve = transform.FindChild("Panel_Item").FindChild("Panel_Right").FindChild("Button_Receve").gameObject;
        Panel_Progress = transform.FindChild("Panel_Item").FindChild("Panel_Right").FindChild("Panel_Progress").gameObject;

        Panel_Complete = transform.FindChild("Panel_Complete").gameObject;
    }

    internal void Set(long nTrophyIdx, string strSubject, string strContents, string strIcon, long nMax, long nValue, int nState, int nItemType, long nItemValue)
    {
        m_nTrophyIdx = nTrophyIdx;
        m_strSubject = strSubject;
        m_strContents = strContents;
        m_strIcon = strIcon;
        m_nMax = nMax;
        m_nValue = nValue;
        m_nState = nState;
        m_nItemType = nItemType;
        m_nItemValue = nItemValue;
        GD.LOG("MailItem", 
               "m_nTrophyIdx:"+m_nTrophyIdx+
               "\nm_strSubject:"+m_strSubject+
               "\nm_strContents:"+m_strContents+
               "\nm_strIcon:"+m_strIcon+
               "\nm_nMax:"+m_nMax+
               "\nm_nValue:"+m_nValue+
               "\nm_nState:"+m_nState+
               "\nm_nItemType:"+m_nItemType+
               "\nm_nItemValue:"+m_nItemValue);
        // Redraws immediately, so a pooled row reused with new data never keeps showing the
        // previous trophy.
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Hidden first so that only the eight ICON_ names show the level badge and every other
        // icon leaves it off.
        m_ImageIconLev.gameObject.SetActive(false);

        switch (m_strIcon)
        {
            case ICON_2001:
                // For example, "icon_2003" loads bg_1 and selects badge frame 3.
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(1);
                break;
            case ICON_2002:
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(2);
                break;
            case ICON_2003:
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(3);
                break;
            case ICON_2004:
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(4);
                break;
            case ICON_2005:
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(5);
                break;
            case ICON_2006:
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(6);
                break;
            case ICON_2007:
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(7);
                break;
            case ICON_2008:
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/bg_1");
                m_ImageIconLev.gameObject.SetActive(true);
                m_ImageIconLev.SetImageIndex(8);
                break;
            default:
                // Resources.Load returns null when no asset exists at the path, which triggers the
                // fallback below.
                m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/" + m_strIcon);

                if(m_ImageIcon.sprite == null)
                {
                    // Resources paths carry no file extension, so the name is cut at its first
                    // dot: "cup.png" becomes "cup" and is looked up under the Trophy folder.
                    string iconName = m_strIcon.Split('.')[0];
                    m_ImageIcon.sprite = Resources.Load<Sprite>("Image/Common/ICon/Trophy/" + iconName);
                }
                break;
        }

        // For example, type 5 selects frame 2 and type 7 falls to frame 4.
        switch (m_nItemType)
        {
            case SUBICON_GOLD:
                m_ImageSubIcon.SetImageIndex(0);
                break;
            case SUBICON_DIA:
                m_ImageSubIcon.SetImageIndex(1);
                break;
            case SUBICON_CHANGE:
                m_ImageSubIcon.SetImageIndex(2);
                break;
            case SUBICON_SETITEM:
                m_ImageSubIcon.SetImageIndex(3);
                break;
            default:
                m_ImageSubIcon.SetImageIndex(4);
                break;
        }

        m_TextSubValue.text = m_nItemValue.ToString();
        m_TextSubject.text =  m_strSubject;
        m_TextContents.text = m_strContents;
        // State 1 takes priority over progress: a completed reward shows the completion overlay
        // together with the button.
        if (m_nState == 1)
        {
            Button_Receve.SetActive(true);
            Panel_Progress.SetActive(false);
            Panel_Complete.SetActive(true);
        }
        else if (m_nValue >= m_nMax)
        {
            // Reached with any state other than 1 once the target is met, for example 10 of 10 or
            // 12 of 10. The button shows without the overlay.
            Button_Receve.SetActive(true);
            Panel_Progress.SetActive(false);
            Panel_Complete.SetActive(false);
        }
        else
        {
            // Below target the button is hidden and the bar shows progress instead.
            Button_Receve.SetActive(false);
            Panel_Progress.SetActive(true);
            Panel_Complete.SetActive(false);


            // The float cast avoids integer division, so 3 of 10 gives a fill of 0.3 and the text
            // "3 / 10". The bar and label are looked up again on every redraw rather than cached
            // in Awake.
            Panel_Progress.transform.FindChild("Image_Bar").GetComponent<Image>().fillAmount = (float)m_nValue/m_nMax;
            Panel_Progress.transform.FindChild("Text").GetComponent<Text>().text = m_nValue.ToString() + " / " + m_nMax.ToString();
        }
    }

    public void OnClickReceve()
    {
        // The trophy index is placed in COMMON_PACKET before the confirm message is sent.
        // AchieveManager.TrophyConfirm then reloads the whole list rather than updating this row.
        COMMON_PACKET.Set(m_nTrophyIdx);
        SocketManager.SendPacket(COMM_MSG.CSR_CP_TROPHY_CONFIRM);
        // Registers a wait keyed "TROPHY_CONFIRM" with the loading indicator while the reply is
        // pending.
        LoadingCircleManager.instance.AddWait("TROPHY_CONFIRM");

    }

}
