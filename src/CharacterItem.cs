/*
 * Shows one character card, drawing its name, icon, background, class stars, level and equip mark
 * from the CharacterInfo in m_charcter; the strengthening slots in CharacterIntensifyManager use
 * it too. Set replaces that info and redraws, and ReSet blanks the card. Taps are forwarded to
 * CharacterUIManager, and setDisable lays the select overlay over a card.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour {

    Text m_TextName;
    Image m_ImageIcon;
    Image m_ImageBG;
    GameObject[] m_objStar;
    Image m_PanelStar;
    /// <summary>
    /// Starts as an empty CharacterInfo created in Awake, and both Set overloads replace it.
    /// </summary>
    public CharacterInfo m_charcter;
    Image m_ImageEquip;
    public bool m_bEquip;
    ImageFont m_FontLevel;
    GameObject m_objDisable;
    ImageSelecter m_SelectImage;

    public Sprite m_ImageDefaultBG;

    // Use this for initialization
    public void Awake()
    {
        m_objStar = new GameObject[6];
        Transform temp = transform.FindChild("Layout_CharacterView").FindChild("Text_Name");
        if (temp != null)
        {
            m_TextName = temp.GetComponent<Text>();
        }
        m_ImageIcon = transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").FindChild("Image_Character").GetComponent<Image>();

        m_ImageBG = transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").GetComponent<Image>();

        m_PanelStar = transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").FindChild("Panel_Stars").FindChild("Panel_BG").GetComponent<Image>();
        for (int i = 0; i < 6; ++i)
        {
            m_objStar[i] = transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").FindChild("Panel_Stars").FindChild("Panel_BG").GetChild(i).gameObject;
        }
        temp = transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").FindChild("Image_Equip");
        if (temp != null)
        {
            m_ImageEquip = temp.GetComponent<Image>();
        }

        temp = transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").FindChild("Panel_Level");
        if (temp != null)
        {
            m_FontLevel = temp.GetComponent<ImageFont>();
        }

        temp = transform.FindChild("Panel_Disable");
        if (temp != null)
        {
            m_objDisable = temp.gameObject;
            temp = transform.FindChild("Panel_Disable").FindChild("Image_Select");
            if (temp != null)
            {
                m_SelectImage = temp.GetComponent<ImageSelecter>();
            }
        }

        m_charcter = new CharacterInfo();

    }

    internal void Set(CharacterInfo character)
    {
        // ReSet runs first so parts UpdateUI leaves alone, such as the disable overlay, start
        // switched off.
        ReSet(false);
        m_charcter = character;
        UpdateUI();
    }

    internal void UpdateUI()
    {
        if(m_TextName!=null)
        m_TextName.text = m_charcter.strItemName;
        string iconName = m_charcter.strIconName;

        // The icon name must match at least one sprite under Resources/Image/Character, since the
        // first element is used without a check.
        Sprite[] sprites = Resources.LoadAll<Sprite>("Image/Character/" + iconName);

        m_ImageIcon.sprite = sprites[0];

        m_ImageIcon.enabled = true;

		// Class 3 loads CharaterBG_03; the 0 is fixed text, so class 10 would give CharaterBG_010.
		string bgName = "Image/CharacterUI/CharaterBG_0" + m_charcter.nItemClass.ToString();
        m_ImageBG.sprite = Resources.Load<Sprite>(bgName);
        m_PanelStar.enabled = true;

        // Stars below nMaxClass are shown, and those below nItemClass use image 0 while the rest
        // use image 1. Max 5 at class 3 shows stars 0 to 4, with 0 to 2 on image 0. The loop caps
        // both counts at six.
        for (int i = 0; i < 6; ++i)
        {
            m_objStar[i].SetActive(m_charcter.nMaxClass > i);

            if(m_charcter.nItemClass > i)
            {
                m_objStar[i].GetComponent<ImageSelecter>().SetImageIndex(0);
            }
            else
            {
                m_objStar[i].GetComponent<ImageSelecter>().SetImageIndex(1);
            }
        }

        UpdateEquip();
		if(m_FontLevel!=null)
		{
			m_FontLevel.gameObject.SetActive(true);
			m_FontLevel.SetValue(m_charcter.nLv);
		}
    }

    /// <summary>
    /// With true, the icon becomes the default sprite chosen by LoginInfo.nSex==1; with false, it
    /// is hidden. Only the disable panel's own Image is switched off here, not the select image.
    /// </summary>
    internal void ReSet(bool bBaceCharater)
    {
        if(m_TextName!=null)
        m_TextName.text=string.Empty;
        if (m_ImageDefaultBG != null)
        {
            m_ImageBG.sprite = m_ImageDefaultBG;
        }
        if (bBaceCharater)
        {
            m_ImageIcon.sprite = GD.DefaultCaracterSprite(LoginInfo.nSex==1);
            m_ImageIcon.enabled = true;
        }
        else
        {
            m_ImageIcon.sprite = null;
            m_ImageIcon.enabled = false;
        }
        
        m_PanelStar.enabled = false;
        for (int i = 0; i < 6; ++i)
        {
            m_objStar[i].SetActive(false);
        }
        if (m_FontLevel != null)
        {
			m_FontLevel.SetValue(0);
            m_FontLevel.gameObject.SetActive(false);
        }
        if (m_objDisable != null)
        {
            m_objDisable.GetComponent<Image>().enabled = false;
        }
    }
    public void OnClick()
    {
        CharacterUIManager.instance.OnClick(this);
    }
    public void OnClickDisable()
    {
        CharacterUIManager.instance.OnClickDisable(this);
    }

    internal void UpdateEquip()
    {
        // The equip mark follows LoginInfo.nCharIdx, and m_bEquip only changes on cards that have
        // the mark image.
        if (m_ImageEquip != null)
        {
            if (m_charcter.nItemIdx == LoginInfo.nCharIdx)
            {
                m_ImageEquip.enabled = true;
                m_bEquip = true;
            }
            else
            {
                m_ImageEquip.enabled = false;
                m_bEquip = false;
            }
        }
    }

    /// <summary>
    /// Needs both the disable panel and its select image, so a card without them throws here.
    /// </summary>
    internal void setDisable(bool b,int p = 0)
    {
        m_objDisable.GetComponent<Image>().enabled = b;
        m_SelectImage.GetComponent<Image>().enabled = b;
        if (b)
        {
            // p is the image index: the strengthening screen uses 1 for the main character and 2
            // for an ingredient, the grid 0 (the default). Turning off keeps the last index.
            m_SelectImage.SetImageIndex(p);
        }
    }

    /// <summary>
    /// Used by the count-up to change the level badge without a full redraw.
    /// </summary>
    internal void SetLevel(int level)
    {
        if (m_FontLevel != null)
        {
            m_FontLevel.gameObject.SetActive(true);
			m_FontLevel.SetValue(level);
        }
    }

    /// <summary>
    /// Builds a fresh CharacterInfo holding only these five values, dropping the previous info, and
    /// redraws.
    /// </summary>
    internal void Set(int nLv, int nItemClass, int nItemMaxClass, 
        string strItemName, string strIconName) 
    { 
        ReSet(false); 
        m_charcter = new CharacterInfo(); 
        m_charcter.nLv  = nLv; 
        m_charcter.nItemClass  = nItemClass; 
        m_charcter.nMaxClass  = nItemMaxClass; 
        m_charcter.strItemName  = strItemName; 
        m_charcter.strIconName = strIconName; 
        UpdateUI(); 
    }
}
