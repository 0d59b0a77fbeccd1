/*
 * Shows one selected character in a detail panel: portrait, level with experience bar, up to three
 * ability rows, and sell and equip buttons. Set fills the panel from a CharacterInfo and remembers
 * it. The sell and equip handlers then send that character's item index to the server, and the
 * Recv methods apply the server's reply. ReSet and Init blank the panel, and a sale reply first
 * hands the removal to CharacterUIManager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterBagManager : MonoBehaviour
{
    CharacterItem m_CharacterItem = null;

    /// <summary>
    /// The character last passed to Set. Sell, equip and both reply handlers read it. ReSet leaves
    /// it unchanged but disables the buttons.
    /// </summary>
    CharacterInfo m_CharacterInfo;

    Text m_TextLevel = null;
    Text m_TextLevelPersent = null;
    Image m_ImageTextBar = null;

    Text m_TextOption1 = null;
    Text m_TextOptionPersent1 = null;

    Text m_TextOption2 = null;
    Text m_TextOptionPersent2 = null;

    Text m_TextOption3 = null;
    Text m_TextOptionPersent3 = null;

    GameObject m_objOption1 = null;
    GameObject m_objOption2 = null;
    GameObject m_objOption3 = null;

    MyButton m_ButtonSell = null;
    MyButton m_ButtonEquip = null;

    private static CharacterBagManager m_instance = null;

    /// <summary>
    /// Looks the panel up in the scene on first access and caches it; the result is null if the
    /// scene has none.
    /// </summary>
    public static CharacterBagManager instance
    {
        get
        {
            if (!m_instance)
                m_instance = FindObjectOfType<CharacterBagManager>();
            return m_instance;
        }
    }

    /// <summary>
    /// Caches child widgets by fixed hierarchy paths. Renaming or moving any of these children
    /// breaks the lookups here.
    /// </summary>
    void Awake()
    {
        m_CharacterItem = transform.FindChild("Panel_CharacterView").GetComponent<CharacterItem>();

        m_TextLevel = transform.FindChild("Layout_Level").FindChild("Layout_Top").FindChild("Text_Lv").GetComponent<Text>();
        m_TextLevelPersent = transform.FindChild("Layout_Level").FindChild("Layout_Top").FindChild("Text_Persent").GetComponent<Text>();
        m_ImageTextBar = transform.FindChild("Layout_Level").FindChild("Layout_Bar").FindChild("Image_Fill").GetComponent<Image>();

        m_objOption1 = transform.FindChild("Layout_Info").FindChild("Layout_Info1").gameObject;
        m_objOption2 = transform.FindChild("Layout_Info").FindChild("Layout_Info2").gameObject;
        m_objOption3 = transform.FindChild("Layout_Info").FindChild("Layout_Info3").gameObject;


        m_TextOption1 = transform.FindChild("Layout_Info").FindChild("Layout_Info1").FindChild("Text").GetComponent<Text>();
        m_TextOptionPersent1 = transform.FindChild("Layout_Info").FindChild("Layout_Info1").FindChild("Panel_Persent").FindChild("Text").GetComponent<Text>();

        m_TextOption2 = transform.FindChild("Layout_Info").FindChild("Layout_Info2").FindChild("Text").GetComponent<Text>();
        m_TextOptionPersent2 = transform.FindChild("Layout_Info").FindChild("Layout_Info2").FindChild("Panel_Persent").FindChild("Text").GetComponent<Text>();

        m_TextOption3 = transform.FindChild("Layout_Info").FindChild("Layout_Info3").FindChild("Text").GetComponent<Text>();
        m_TextOptionPersent3 = transform.FindChild("Layout_Info").FindChild("Layout_Info3").FindChild("Panel_Persent").FindChild("Text").GetComponent<Text>();

        m_ButtonSell = transform.FindChild("Layout_Button").FindChild("Button_Sell").GetComponent<MyButton>();
        m_ButtonEquip = transform.FindChild("Layout_Button").FindChild("Button_Equip").GetComponent<MyButton>();
    }

    internal void Set(CharacterInfo characterInfo)
    {
        this.m_CharacterInfo = characterInfo;

        m_CharacterItem.Set(characterInfo);

        m_TextLevel.text = "Lv . " + characterInfo.nLv.ToString();

        // Progress fraction of the current level; a zero nExpMax shows 0% instead of dividing by
        // zero. Example: nExp 30 and nExpMax 120 give 0.25, shown as 25% with a quarter-filled
        // bar.
        float fv = 0.0f;
        if (characterInfo.nExpMax == 0)
            fv = 0.0f;
        else
            fv = (float)characterInfo.nExp / (float)characterInfo.nExpMax;

        // The cast truncates, so 0.999 is shown as 99%.
        m_TextLevelPersent.text = string.Format("{0}%", (int)(fv * 100.0f));
        m_ImageTextBar.fillAmount = fv;

        // An empty ability name hides its row; otherwise the row shows the name and value. Rows 2
        // and 3 repeat this pattern.
        if (!characterInfo.strAName1.Equals(string.Empty))
        {
            m_objOption1.SetActive(true);
            m_TextOption1.text = characterInfo.strAName1;

            // Type 1 values get a percent sign and any other type prints the bare number, so 15
            // shows as 15% or 15.
            if (characterInfo.nAbilityType1 == 1)
            {
                m_TextOptionPersent1.text = string.Format("{0}%", characterInfo.nAbility1);
            }
            else
            {
                m_TextOptionPersent1.text = string.Format("{0}", characterInfo.nAbility1);
            }
        }
        else
        {
            m_objOption1.SetActive(false);
        }

        if (!characterInfo.strAName2.Equals(string.Empty))
        {
            m_objOption2.SetActive(true);
            m_TextOption2.text = characterInfo.strAName2;

            if (characterInfo.nAbilityType2 == 1)
            {
                m_TextOptionPersent2.text = string.Format("{0}%", characterInfo.nAbility2);
            }
            else
            {
                m_TextOptionPersent2.text = string.Format("{0}", characterInfo.nAbility2);
            }
        }
        else
        {
            m_objOption2.SetActive(false);
        }

        if (!characterInfo.strAName3.Equals(string.Empty))
        {
            m_objOption3.SetActive(true);
            m_TextOption3.text = characterInfo.strAName3;
            
            if (characterInfo.nAbilityType3 == 1)
            {
                m_TextOptionPersent3.text = string.Format("{0}%", characterInfo.nAbility3);
            }
            else
            {
                m_TextOptionPersent3.text = string.Format("{0}", characterInfo.nAbility3);
            }
        }
        else
        {
            m_objOption3.SetActive(false);
        }

        // The equipped character can be neither sold nor equipped again, so both buttons are off
        // while it is shown.
        if (characterInfo.nItemIdx == LoginInfo.nCharIdx)
        {
            m_ButtonSell.SetEnable(false);
            m_ButtonEquip.SetEnable(false);
        }
        else
        {
            m_ButtonSell.SetEnable(true);
            m_ButtonEquip.SetEnable(true);
        }
    }

    /// <summary>
    /// Blanks the panel to level 0 with every ability row hidden.
    /// </summary>
    public void ReSet()
    {
        m_CharacterItem.ReSet(true);

        m_TextLevel.text = "Lv . 0";
        m_TextLevelPersent.text = string.Format("0%");
        m_ImageTextBar.fillAmount = 0.0f;

        m_objOption1.SetActive(false);
        m_objOption2.SetActive(false);
        m_objOption3.SetActive(false);

        // An empty panel has no character to sell or equip.
        m_ButtonSell.SetEnable(false);
        m_ButtonEquip.SetEnable(false);
    }


    /// <summary>
    /// Base sell price, indexed by nItemClass from 0 to 6.
    /// </summary>
    int[] CharacterStarPrice = { 0, 1000, 2500, 5000, 10000, 20000, 40000 };

    /// <summary>
    /// Sell multiplier, indexed by nLv from 0 to 10. Class 2 at level 3 sells for 2500 * 1.5 =
    /// 3750.
    /// </summary>
    float[] ChartererLevPrice = { 0.0f, 1.0f, 1.2f, 1.5f, 1.9f, 2.4f, 3.0f, 3.7f, 4.5f, 5.4f, 6.5f };

    public void OnClickSell()
    {
        StartCoroutine(ShowMessageSell());
    }

    /// <summary>
    /// Waits for the yes/no box to close and sends the sell request only on YES; the grid and panel
    /// change later in RecvCharacterSell.
    /// </summary>
    IEnumerator ShowMessageSell()
    {
        string str = GetSellString();
        BoxMessage boxMessage = new BoxMessage(
            str,
            BoxMessage.E_MSG_TYPE.YES_NO);
        yield return StartCoroutine(MessageBoxManager.instance.AddMessageCoroutine(boxMessage));

        if (boxMessage.m_eReturn == BoxMessage.E_MSG_RETRUN.YES)
        {
              COMMON_PACKET.Set(m_CharacterInfo.nItemIdx);
              SocketManager.SendPacket(COMM_MSG.CSR_CP_CHARACTER_SELL);
        }        
    }

    /// <summary>
    /// Formats the localized confirmation text with the price as argument {0}. Class and level must
    /// lie within the two tables' index ranges.
    /// </summary>
    private string GetSellString()
    {
        return string.Format(
            MyLocalize.Get("캐릭터를 판매하시겠습니까?"),
            (CharacterStarPrice[m_CharacterInfo.nItemClass] * ChartererLevPrice[m_CharacterInfo.nLv])
            );
    }

    /// <summary>
    /// Disables both buttons as soon as the request is sent, so a second click does nothing while
    /// the reply is pending.
    /// </summary>
    public void OnClickEquip()
    {
        COMMON_PACKET.Set(m_CharacterInfo.nItemIdx);
        SocketManager.SendPacket(COMM_MSG.CSR_CP_CHARACTER_EQUIP);

        m_ButtonSell.SetEnable(false);
        m_ButtonEquip.SetEnable(false);
    }

    internal void OnClickCharacterItem(CharacterItem characterItem)
    {
        Set(characterItem.m_charcter);
    }

    /// <summary>
    /// Equip reply: stores the shown character's icon and class in LoginInfo, lets the grid
    /// re-sort, refreshes the top bar and plays the sound. The grid re-sort reads
    /// LoginInfo.nCharIdx, which is not set here.
    /// </summary>
    internal void RecvCharacterEquip()
    {
        LoginInfo.sCharImg = m_CharacterInfo.strIconName;
        LoginInfo.nItemClass = m_CharacterInfo.nItemClass;

        CharacterUIManager.instance.RecvCharacterEquip();

        TopUIManaer.instance.UpdateUI();

        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_CHARACTER_EQUIP);
    }

    internal void Init()
    {
        ReSet();
    }

    /// <summary>
    /// Sell reply: removes the sold item from the grid, then blanks the panel because the character
    /// it showed no longer exists.
    /// </summary>
    internal void RecvCharacterSell()
    {
        CharacterUIManager.instance.RemoveItem(m_CharacterInfo.nItemIdx);

        ReSet();
    }
}
