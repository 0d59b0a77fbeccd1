/*
 * Runs a two-slot character promotion panel. The first character clicked fills the main slot and
 * shows its three ability rows; the second fills the sub slot and sends a compute request to the
 * server. Two flags record which slots are filled and decide where each click goes, and slots
 * always fill main first, then sub. Server replies arrive in RecvCharacterSynthesis: run type 0
 * fills the after-promotion preview, the price and the button, while run type 1 plays an effect
 * and, after a delay, resets the panel, updates money, opens the result popup and removes both
 * source characters. Awake must run before anything else, since every UI reference is resolved
 * there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterPromotionManager : MonoBehaviour
{
    /// <summary>
    /// Cached instance. The getter looks it up with FindObjectOfType whenever the field is null or
    /// the cached object has been destroyed, since Unity's bool check treats destroyed objects as
    /// false.
    /// </summary>
    static CharacterPromotionManager m_instance = null;
    public static CharacterPromotionManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType<CharacterPromotionManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Display views for the main (1) and sub (2) slots. Each is filled through Set with the chosen
    /// character's data, and its m_charcter is read back later for item indices and ability types.
    /// </summary>
    private CharacterItem m_CharacterItem1 = null;
    private CharacterItem m_CharacterItem2 = null;
    /// <summary>
    /// Slot-filled flags. SetItem fills slot 1 before slot 2, OnClickSubIcon clears only slot 2,
    /// and ReSet clears both.
    /// </summary>
    bool m_bCharacterItmeEnable1 = false;
    bool m_bCharacterItmeEnable2 = false;

    /// <summary>
    /// Before-promotion name/value rows, filled from the main character by UpdateUI.
    /// </summary>
    private Text m_TextOption1 = null;
    private Text m_TextOptionValue1 = null;

    private Text m_TextOption2 = null;
    private Text m_TextOptionValue2 = null;

    private Text m_TextOption3 = null;
    private Text m_TextOptionValue3 = null;

    /// <summary>
    /// The A-suffixed rows show after-promotion values and are filled only from a run-type-0 server
    /// reply.
    /// </summary>
    private Text m_TextOption1A = null;
    private Text m_TextOptionValue1A = null;

    private Text m_TextOption2A = null;
    private Text m_TextOptionValue2A = null;

    private Text m_TextOption3A = null;
    private Text m_TextOptionValue3A = null;

    private Text m_TextPromotionPrice = null;
    private MyButton m_ButtonPromotion = null;

    /// <summary>
    /// Cost taken from the latest run-type-0 reply and compared with LoginInfo.GameMoney in
    /// OnClickPromotion. ReSet sets it back to 0.
    /// </summary>
    long m_Price;

    void Awake()
    {
        // Child paths are fixed names. If one is missing, FindChild returns null and the next
        // chained call throws here.
        m_CharacterItem1 = transform.FindChild("Layout_LeftTop").FindChild("Layout_Characters").FindChild("Panel_CharacterView").GetComponent<CharacterItem>();
        m_CharacterItem2 = transform.FindChild("Layout_LeftTop").FindChild("Layout_Characters").FindChild("Panel_CharacterView2").GetComponent<CharacterItem>();


        m_TextOption1 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_Before").FindChild("Layout_Info1").FindChild("Text_Option").GetComponent<Text>();
        m_TextOptionValue1 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_Before").FindChild("Layout_Info1").FindChild("Text_Num").GetComponent<Text>();

        m_TextOption2 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_Before").FindChild("Layout_Info2").FindChild("Text_Option").GetComponent<Text>();
        m_TextOptionValue2 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_Before").FindChild("Layout_Info2").FindChild("Text_Num").GetComponent<Text>();

        m_TextOption3 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_Before").FindChild("Layout_Info3").FindChild("Text_Option").GetComponent<Text>();
        m_TextOptionValue3 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_Before").FindChild("Layout_Info3").FindChild("Text_Num").GetComponent<Text>();

        m_TextOption1A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_After").FindChild("Layout_Info1").FindChild("Text_Option").GetComponent<Text>();
        m_TextOptionValue1A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_After").FindChild("Layout_Info1").FindChild("Text_Num").GetComponent<Text>();

        m_TextOption2A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_After").FindChild("Layout_Info2").FindChild("Text_Option").GetComponent<Text>();
        m_TextOptionValue2A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_After").FindChild("Layout_Info2").FindChild("Text_Num").GetComponent<Text>();

        m_TextOption3A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_After").FindChild("Layout_Info3").FindChild("Text_Option").GetComponent<Text>();
        m_TextOptionValue3A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Panel_After").FindChild("Layout_Info3").FindChild("Text_Num").GetComponent<Text>();


        m_TextPromotionPrice = transform.FindChild("Layout_LeftBottom").FindChild("Layout_Price").FindChild("Layout_Gold").FindChild("Panel_Gold").FindChild("Text_Gold").GetComponent<Text>();
        m_ButtonPromotion = transform.FindChild("Layout_LeftBottom").FindChild("Button_Promotion").GetComponent<MyButton>();
    }

    /// <summary>
    /// Routes a clicked character to the first empty slot, and ignores the click when both are
    /// filled. Only the sub-slot path requests a compute, because the packet needs both item
    /// indices.
    /// </summary>
    void SetItem(CharacterItem characterItem)
    {
        if (!m_bCharacterItmeEnable1)
        {
            SetMainItem(characterItem);
        }
        else if (!m_bCharacterItmeEnable2)
        {
            SetSubItem(characterItem);
            RequestPromotionCompute(); 
        }
    }
    
    /// <summary>
    /// Passes slot number 2 to setDisable on the clicked list entry, as SetMainItem passes 1 for
    /// the main slot.
    /// </summary>
    void SetSubItem(CharacterItem characterItem)
    {
        m_CharacterItem2.Set(characterItem.m_charcter);
        m_bCharacterItmeEnable2 = true;
        characterItem.setDisable(true, 2);
    }

    /// <summary>
    /// Fills the main slot, asks CharacterUIManager to disable promotion for the clicked entry, and
    /// renders its current abilities. The after rows stay as they are until a compute reply
    /// arrives.
    /// </summary>
    internal void SetMainItem(CharacterItem characterItem )
    {
        m_CharacterItem1.Set(characterItem.m_charcter);
        m_bCharacterItmeEnable1 = true;
        CharacterUIManager.instance.DisablePromotion(characterItem);
        characterItem.setDisable(true, 1);
        UpdateUI(characterItem.m_charcter);
    }

    /// <summary>
    /// Renders the three before rows. An empty ability name blanks both its name and value. Ability
    /// type 1 appends a percent sign: nAbility1 15 shows "15%" with type 1 and "15" with type 0. It
    /// also disables the button and shows price 0, so only a new compute reply can enable promotion
    /// again.
    /// </summary>
    private void UpdateUI(CharacterInfo characterInfo)
    {
        if (characterInfo.strAName1.Equals(string.Empty))
        {
            m_TextOption1.text = string.Empty;
            m_TextOptionValue1.text = string.Empty;
        }
        else
        {
			m_TextOption1.text = characterInfo.strAName1;
            if (characterInfo.nAbilityType1 == 1)
            {
                m_TextOptionValue1.text = string.Format("{0}%", characterInfo.nAbility1);
            }
            else
            {
                m_TextOptionValue1.text = string.Format("{0}", characterInfo.nAbility1);
            }
        }

        if (characterInfo.strAName2.Equals(string.Empty))
        {
            m_TextOption2.text = string.Empty;
            m_TextOptionValue2.text = string.Empty;
        }
        else
        {
            m_TextOption2.text = characterInfo.strAName2;
            if (characterInfo.nAbilityType2 == 1)
            {
                m_TextOptionValue2.text = string.Format("{0}%", characterInfo.nAbility2);
            }
            else
            {
                m_TextOptionValue2.text = string.Format("{0}", characterInfo.nAbility2);
            }
        }

		if (characterInfo.strAName3.Equals(string.Empty))
		{
			m_TextOption3.text = string.Empty;
			m_TextOptionValue3.text = string.Empty;
		}
		else
		{
			m_TextOption3.text = characterInfo.strAName3;
			if (characterInfo.nAbilityType3 == 1)
			{
				m_TextOptionValue3.text = string.Format("{0}%", characterInfo.nAbility3);
			}
			else
			{
				m_TextOptionValue3.text = string.Format("{0}", characterInfo.nAbility3);
			}
		}
        m_ButtonPromotion.SetEnable(false);
        m_TextPromotionPrice.text = "0";
    }

    /// <summary>
    /// Empties both slot views and flags, zeroes m_Price and clears every row through ResetUI.
    /// </summary>
    public void ReSet()
    {
        m_Price = 0;
        m_CharacterItem1.ReSet(false);
        m_CharacterItem2.ReSet(false);
        m_bCharacterItmeEnable1 = false;
        m_bCharacterItmeEnable2 = false;
        ResetUI();
    }

    /// <summary>
    /// Clears before and after rows, disables the button and shows price 0. Unlike ReSet, it leaves
    /// m_Price and the slot flags unchanged.
    /// </summary>
    private void ResetUI()
    {
        m_TextOption1.text = string.Empty;
        m_TextOptionValue1.text = string.Empty; ;

        m_TextOption2.text = string.Empty;
        m_TextOptionValue2.text = string.Empty;

        m_TextOption3.text = string.Empty;
        m_TextOptionValue3.text = string.Empty;

        m_TextOption1A.text = string.Empty;
        m_TextOptionValue1A.text = string.Empty;

        m_TextOption2A.text = string.Empty;
        m_TextOptionValue2A.text = string.Empty;

        m_TextOption3A.text = string.Empty;
        m_TextOptionValue3A.text = string.Empty;

        m_ButtonPromotion.SetEnable(false);
        m_TextPromotionPrice.text = "0";
    }

    /// <summary>
    /// This sends the same compute packet as RequestPromotionCompute, but with run type 1 instead
    /// of 0. The server reply comes back through RecvCharacterSynthesis with nRunType 1, which
    /// starts the effect and the result popup.
    /// </summary>
    public void OnClickPromotion()
    {
        // The money check uses strict less-than, so money exactly equal to m_Price goes on to send
        // the packet.
        if(m_bCharacterItmeEnable1 || m_bCharacterItmeEnable2)
        {
            if (LoginInfo.GameMoney < m_Price)
            {
                // Shows the localized message through MessageBoxManager and sends nothing.
                MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("승급 비용이 부족합니다.")));
            }
            else
            {
                CSR_CP_CHARACTER_SYNTHESIS_COMPUTE.Set(m_CharacterItem1.m_charcter.nItemIdx, m_CharacterItem2.m_charcter.nItemIdx, 1);
                SocketManager.SendPacket(COMM_MSG.CSR_CP_CHARACTER_SYNTHESIS_COMPUTE);
            }

        }
    }

    /// <summary>
    /// Starts the promotion particle coroutine on both slot icons. It returns a fixed 1.7 seconds,
    /// which RecvCharacterSynthesis hands to PromotionPopup as its wait before the popup opens.
    /// </summary>
    private float StartEffect()
    {
        float showTime = 1.7f;

        Transform[] iconTransforms = { m_CharacterItem1.transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").transform, m_CharacterItem2.transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").transform };
        StartCoroutine(ParticleUIManager.instance.ShowEffectPromotion( iconTransforms ));

        return showTime;
    }

    internal void OnClickCharacterItem(CharacterItem characterItem)
    {
        SetItem(characterItem);
    }

    /// <summary>
    /// Handles a click on an already disabled list entry by matching its nItemIdx against the
    /// filled slots. A main match clears everything through OnClickMainIcon, and a sub match clears
    /// only the sub slot. The sub check is reached only when the main slot is filled and did not
    /// match.
    /// </summary>
    internal void OnClickDisableCharacterItem(CharacterItem characterItem)
    {
        if (m_bCharacterItmeEnable1)
        {
            if (characterItem.m_charcter.nItemIdx == m_CharacterItem1.m_charcter.nItemIdx)
            {
                OnClickMainIcon();
                return;
            }

            if (m_bCharacterItmeEnable2)
            {
                if (characterItem.m_charcter.nItemIdx == m_CharacterItem2.m_charcter.nItemIdx)
                {
                    OnClickSubIcon();
                    return;
                }
            }
        }
    }


    internal void Init()
    {
        ReSet();
    }

    /// <summary>
    /// Clearing the main slot clears both slots. Afterwards RequestPromotionCompute sees both flags
    /// false and only calls ResetUI.
    /// </summary>
    public void OnClickMainIcon()
    {
        if(m_bCharacterItmeEnable1)
        {
            ReSet();
			CharacterUIManager.instance.SetActiveItemPromotion();

        }
        RequestPromotionCompute();
    }

    /// <summary>
    /// Clears only the sub slot and re-enables its list entry through ResetDisable, then
    /// recomputes. With the main slot still filled, this redraws the before rows and blanks the
    /// after rows.
    /// </summary>
    public void OnClickSubIcon()
    {
        
        if (m_bCharacterItmeEnable2)
        {
			m_bCharacterItmeEnable2 = false;
            m_CharacterItem2.ReSet(false);
            CharacterUIManager.instance.ResetDisable(m_CharacterItem2.m_charcter);
        }
        RequestPromotionCompute();
    }

    /// <summary>
    /// Chooses by flags. Both slots filled sends a compute packet with run type 0, which is a
    /// preview only. Only the main slot filled redraws the local before values, and no slot filled
    /// clears the panel. ResetUI runs before UpdateUI so after rows left from an earlier pair are
    /// blanked.
    /// </summary>
    private void RequestPromotionCompute()
    {
        if (m_bCharacterItmeEnable2)
        {
            CSR_CP_CHARACTER_SYNTHESIS_COMPUTE.Set(m_CharacterItem1.m_charcter.nItemIdx, m_CharacterItem2.m_charcter.nItemIdx, 0);
            SocketManager.SendPacket(COMM_MSG.CSR_CP_CHARACTER_SYNTHESIS_COMPUTE);
        }
        else if(m_bCharacterItmeEnable1)
        {
            ResetUI();
            UpdateUI(m_CharacterItem1.m_charcter);
        }
        else
        {
            ResetUI();
        }
    }

    /// <summary>
    /// Server reply for both compute modes. nRunType matches the third argument given to
    /// CSR_CP_CHARACTER_SYNTHESIS_COMPUTE.Set: 0 from RequestPromotionCompute, 1 from
    /// OnClickPromotion.
    /// </summary>
    internal void RecvCharacterSynthesis(int nRunType, int nLv, int nItemClass, string strItemName, string strIconName, string strAName1, string strAName2, string strAName3,  int nAbility1, int nAbility2, int nAbility3, int nGrow1, int nGrow2, int nGrow3, long nNeedMoney, long nUserMoney)
    {
        if (nRunType == 0)
        {
            // A preview reply with nLv other than 1 is dropped, so the after rows and price keep
            // their previous values.
            if (nLv != 1) 
            {
                return;
            }

            // Ability types come from the main character, not from the reply, so after values are
            // formatted like the before ones. An empty name leaves its row untouched rather than
            // blanked.
            if (!strAName1.Equals(string.Empty))
            {  
                m_TextOption1A.text = strAName1;
                if (m_CharacterItem1.m_charcter.nAbilityType1 == 1)
                {
                    m_TextOptionValue1A.text = string.Format("{0}%", nAbility1);
                }
                else
                {
                    m_TextOptionValue1A.text = string.Format("{0}", nAbility1);
                }
            }

            if (!strAName2.Equals(string.Empty))
            {   
                m_TextOption2A.text = strAName2;
                if (m_CharacterItem1.m_charcter.nAbilityType2 == 1)
                {
                    m_TextOptionValue2A.text = string.Format("{0}%", nAbility2);
                }
                else
                {
                    m_TextOptionValue2A.text = string.Format("{0}", nAbility2);
                }
            }

            if (!strAName3.Equals(string.Empty))
            {
                m_TextOption3A.text = strAName3;
                if (m_CharacterItem1.m_charcter.nAbilityType3 == 1)
                {
                    m_TextOptionValue3A.text = string.Format("{0}%", nAbility3);
                }
                else
                {
                    m_TextOptionValue3A.text = string.Format("{0}", nAbility3);
                }
            }

            m_TextPromotionPrice.text = GD.ToCommaString(nNeedMoney);
            m_Price = nNeedMoney;

            // Enables the button only when money strictly exceeds the cost. For example, GameMoney
            // 1000 with nNeedMoney 1000 keeps it disabled, because UpdateUI or ResetUI disabled it
            // earlier.
            if (LoginInfo.GameMoney > nNeedMoney)
            {
                m_ButtonPromotion.SetEnable(true);
            }
            
        }
        else if (nRunType == 1)
        {
            // A run-type-1 reply with nLv -1 is dropped: no effect plays, no popup opens, and the
            // slots stay filled.
            if (nLv == -1) 
            {
                return;
            }
            float showTime = StartEffect();
            StartCoroutine(PromotionPopup(nRunType, nLv, nItemClass, strItemName, strIconName, strAName1, strAName2, strAName3, nAbility1, nAbility2, nAbility3, nGrow1, nGrow2, nGrow3, nNeedMoney, nUserMoney, showTime));
            
        }
    }

    /// <summary>
    /// Waits the effect time, then resets the panel. It writes the server's nUserMoney into
    /// LoginInfo.GameMoney and refreshes the top bar. It then opens the popup with the reply values
    /// plus nMaxClass and the ability types read from the main slot, and finally removes both
    /// source items from the list by index.
    /// </summary>
    internal System.Collections.IEnumerator PromotionPopup(int nRunType, int nLv, int nItemClass, string strItemName, string strIconName, string strAName1, string strAName2, string strAName3, int nAbility1, int nAbility2, int nAbility3, int nGrow1, int nGrow2, int nGrow3, long nNeedMoney, long nUserMoney, float time)
    {
        yield return new WaitForSeconds(time);

        ReSet();
        CharacterUIManager.instance.SetActiveItemPromotion();
        
        LoginInfo.GameMoney = nUserMoney;
        TopUIManaer.instance.UpdateUI();

        CharacterUIManager.instance.OpenPromotionPopup();
        CharacterPromotionPopup.instance.Set(nLv, nItemClass, m_CharacterItem1.m_charcter.nMaxClass, strItemName, strIconName, strAName1, strAName2, strAName3, nAbility1, nAbility2, nAbility3, m_CharacterItem1.m_charcter.nAbilityType1, m_CharacterItem1.m_charcter.nAbilityType2, m_CharacterItem1.m_charcter.nAbilityType3);
        CharacterUIManager.instance.RemoveItem(m_CharacterItem1.m_charcter.nItemIdx);
        CharacterUIManager.instance.RemoveItem(m_CharacterItem2.m_charcter.nItemIdx);
    }

    /// <summary>
    /// Calls ReSet(false) on the sub slot view only. m_bCharacterItmeEnable2 is not changed here.
    /// </summary>
    internal void RemoveSubItem()
    {
        m_CharacterItem2.ReSet(false);
    }
}
