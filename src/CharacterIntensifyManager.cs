/*
 * Runs the character strengthening panel, where slot 0 holds the main character and slots 1 to 4
 * hold ingredients. Each slot has a CharacterItem view, a CharacterInfo and an enabled flag, all
 * kept in step by index. Taps on slots or list cards change the slots, and the tap handlers end in
 * RequestIntensifyCompute, which either asks the server for a preview or redraws locally.
 * RecvCharacterGrow takes the server's answer: run type 0 fills the preview side, and run type 1
 * plays the effect and then a level and ability count-up. ReSet, also reached through Init,
 * empties every slot and blanks the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterIntensifyManager : MonoBehaviour
{
    /// <summary>
    /// Filled on first access of instance by searching the scene. Unity's bool test also treats a
    /// destroyed component as missing, so the lookup runs again while the cache is null or
    /// destroyed.
    /// </summary>
    private static CharacterIntensifyManager m_instance;

    public static CharacterIntensifyManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(CharacterIntensifyManager)) as CharacterIntensifyManager;
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Slot 0 is the main character and 1 to 4 are the ingredients, indexed alike in all three
    /// arrays. Clearing a slot resets its flag but leaves the old m_CharacterInfo entry in place,
    /// so the flags decide which entries count.
    /// </summary>
    CharacterInfo[] m_CharacterInfo;
    CharacterItem[] m_CharacterItems;
    bool[] m_bCharacterItmeEnable;

    Text m_TextLevel;
    Text m_TextLevelPersent;
    Text m_TextLevel2;
    Text m_TextLevelPersent2;

    Image m_ImageTextBarBlue;
    Image m_ImageTextBarRed;

    Text m_TextOption1;
    Text m_TextOptionPersent1;
    Text m_TextOptionPersent1A;

    Text m_TextOption2;
    Text m_TextOptionPersent2;
    Text m_TextOptionPersent2A;

    Text m_TextOption3;
    Text m_TextOptionPersent3;
    Text m_TextOptionPersent3A;

    Text m_TextIntensifyPrice;
    MyButton m_ButtonIntensify;

    /// <summary>
    /// Holds the running count-up so OnClickMainIcon can stop it. It is set back to null when the
    /// count-up finishes on its own.
    /// </summary>
    IEnumerator AnimateCoroutine = null;
    /// <summary>
    /// Cost from the latest preview reply. OnClickIntensify checks gold against it, and ReSet sets
    /// it to 0.
    /// </summary>
    long m_Price = 0;

    /// <summary>
    /// Looks up every widget once by a fixed child path. A renamed or missing child makes the
    /// chained FindChild calls throw a NullReferenceException here.
    /// </summary>
    void Awake()
    {
        // 강화 탭
        m_CharacterInfo = new CharacterInfo[5];

        m_CharacterItems = new CharacterItem[5];
        m_bCharacterItmeEnable = new bool[5];
        for (int i = 0; i < 5; ++i)
        {
            m_bCharacterItmeEnable[i] = false;
        }
        // Slot 0's view is the large character panel, and slots 1 to 4 are the ingredient icons in
        // order.
        m_CharacterItems[0] = transform.FindChild("Layout_LeftTop").FindChild("Layout_CharacterIntensify").FindChild("Panel_CharacterView").GetComponent<CharacterItem>();

        m_CharacterItems[1] = transform.FindChild("Layout_LeftTop").FindChild("Layout_CharacterIntensify").FindChild("Layout_IntensfyIngredient").FindChild("Layout_Icons").FindChild("Panel_Ingredient1").GetComponent<CharacterItem>();
        m_CharacterItems[2] = transform.FindChild("Layout_LeftTop").FindChild("Layout_CharacterIntensify").FindChild("Layout_IntensfyIngredient").FindChild("Layout_Icons").FindChild("Panel_Ingredient2").GetComponent<CharacterItem>();
        m_CharacterItems[3] = transform.FindChild("Layout_LeftTop").FindChild("Layout_CharacterIntensify").FindChild("Layout_IntensfyIngredient").FindChild("Layout_Icons").FindChild("Panel_Ingredient3").GetComponent<CharacterItem>();
        m_CharacterItems[4] = transform.FindChild("Layout_LeftTop").FindChild("Layout_CharacterIntensify").FindChild("Layout_IntensfyIngredient").FindChild("Layout_Icons").FindChild("Panel_Ingredient4").GetComponent<CharacterItem>();

        m_TextLevel = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Level").FindChild("Layout_Top").FindChild("Text_Lv1").GetComponent<Text>();
        m_TextLevelPersent = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Level").FindChild("Layout_Top").FindChild("Text_Percent1").GetComponent<Text>();

        m_TextLevel2 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Level").FindChild("Layout_Top").FindChild("Text_Lv2").GetComponent<Text>();
        m_TextLevelPersent2 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Level").FindChild("Layout_Top").FindChild("Text_Percent2").GetComponent<Text>();

        m_ImageTextBarBlue = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Level").FindChild("Layout_Bar").FindChild("Image_FillBlue").GetComponent<Image>();
        m_ImageTextBarRed = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Level").FindChild("Layout_Bar").FindChild("Image_FillRed").GetComponent<Image>();

        m_TextOption1 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info1").FindChild("Text").GetComponent<Text>();
        m_TextOptionPersent1 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info1").FindChild("Panel_Persent1").FindChild("Text").GetComponent<Text>();
        m_TextOptionPersent1A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info1").FindChild("Panel_Persent2").FindChild("Text").GetComponent<Text>();
		
		m_TextOption2 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info2").FindChild("Text").GetComponent<Text>();
		m_TextOptionPersent2 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info2").FindChild("Panel_Persent1").FindChild("Text").GetComponent<Text>();
		m_TextOptionPersent2A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info2").FindChild("Panel_Persent2").FindChild("Text").GetComponent<Text>();

		m_TextOption3 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info3").FindChild("Text").GetComponent<Text>();
		m_TextOptionPersent3 = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info3").FindChild("Panel_Persent1").FindChild("Text").GetComponent<Text>();
		m_TextOptionPersent3A = transform.FindChild("Layout_LeftMiddle").FindChild("Layout_Info").FindChild("Layout_Info3").FindChild("Panel_Persent2").FindChild("Text").GetComponent<Text>();
		m_TextIntensifyPrice = transform.FindChild("Layout_LeftBottom").FindChild("Layout_Price").FindChild("Layout_Gold").FindChild("Panel_Gold").FindChild("Text_Gold").GetComponent<Text>();

        m_ButtonIntensify = transform.FindChild("Layout_LeftBottom").FindChild("Button_Indensify").GetComponent<MyButton>();
	}

    /// <summary>
    /// Puts the tapped character in the first empty slot, which is the main slot if that is free
    /// and otherwise the lowest free ingredient slot. With main and ingredient 1 filled, it goes to
    /// slot 2. With all five slots full nothing changes.
    /// </summary>
    void SetItem(CharacterItem characterItem)
    {
        for (int i = 0; i < 5; ++i)
        {
            if (m_bCharacterItmeEnable[i] == false)
            {
                if (i == 0)
                {
                    SetMainItem(characterItem);
                }
                else
                {
                    SetSubItem(i, characterItem);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Fills ingredient slot i and marks the tapped list card with select image 2.
    /// </summary>
    void SetSubItem(int i, CharacterItem characterItem)
    {
        SetItem(i, characterItem);
        characterItem.setDisable(true,2);
    }

    /// <summary>
    /// Records the card's character for slot i, shows it in that slot's view and marks the slot
    /// filled.
    /// </summary>
    void SetItem(int i,CharacterItem characterItem)
    {
        m_CharacterInfo[i] = characterItem.m_charcter;
        m_CharacterItems[i].Set(characterItem.m_charcter);
        m_bCharacterItmeEnable[i] = true;
    }

    /// <summary>
    /// Fills slot 0 and redraws the left panel from it. It sends no preview request itself; callers
    /// such as OnClickCharacterItem do that afterwards.
    /// </summary>
    internal void SetMainItem(CharacterItem characterItem)
    {
        CharacterUIManager.instance.ResetDisableIntensify(false);
        SetItem(0, characterItem);
        characterItem.setDisable(true,1);
        UpdateUI(characterItem.m_charcter);
        CharacterUIManager.instance.DisableEquip(characterItem);
    }

    /// <summary>
    /// Draws the main character's current state on the left side and leaves the preview side (Lv2,
    /// red bar, the A columns) untouched. The percent is truncated: 37 of 120 exp is 0.308, shown
    /// as (30%). A max exp of 0 shows 0% instead of dividing by zero.
    /// </summary>
    void UpdateUI(CharacterInfo characterInfo)
    {
        m_TextLevel.text = "Lv . " + characterInfo.nLv.ToString();

        float fLevelPersent;
        if (characterInfo.nExpMax == 0)
        {
            fLevelPersent = 0f;
        }
        else
        {
            fLevelPersent = (((float)characterInfo.nExp) / ((float)characterInfo.nExpMax));
        }
        m_ImageTextBarBlue.fillAmount = fLevelPersent;
        m_TextLevelPersent.text = string.Format("({0}%)", (int)(fLevelPersent * 100));

        m_TextOption1.text = characterInfo.strAName1;
        GD.LOG(string.Empty, characterInfo.nAbilityType1.ToString());
        // Ability type 1 is shown with a percent sign and any other type as a bare number. The
        // same rule is used for all three abilities, in the preview and in the count-up.
        if (characterInfo.nAbilityType1==1)
        {
            m_TextOptionPersent1.text = string.Format("{0}%", characterInfo.nAbility1);
        }
        else
        {
            m_TextOptionPersent1.text = string.Format("{0}", characterInfo.nAbility1);            
        }

        m_TextOption2.text = characterInfo.strAName2;
        if (characterInfo.nAbilityType2 == 1)
        {
            m_TextOptionPersent2.text = string.Format("{0}%", characterInfo.nAbility2);
        }
        else
        {
            m_TextOptionPersent2.text = string.Format("{0}", characterInfo.nAbility2);
        }

        m_TextOption3.text = characterInfo.strAName3;
        if (characterInfo.nAbilityType3 == 1)
        {
            m_TextOptionPersent3.text = string.Format("{0}%", characterInfo.nAbility3);
        }
        else
        {
            m_TextOptionPersent3.text = string.Format("{0}", characterInfo.nAbility3);
        }


        // Rows are only switched on here, never off, so a row stays visible until ResetUI hides
        // it. RequestIntensifyCompute and CharacterGrowAnimation run ResetUI before calling this.
        if (!m_TextOption1.text.Equals(string.Empty))
        {
            m_TextOption1.transform.parent.gameObject.SetActive(true);
        }

        if (!m_TextOption2.text.Equals(string.Empty))
        {
            m_TextOption2.transform.parent.gameObject.SetActive(true);
        }

        if (!m_TextOption3.text.Equals(string.Empty))
        {
            m_TextOption3.transform.parent.gameObject.SetActive(true);
        }

        // The button stays off until a preview reply with enough gold turns it on in
        // RecvCharacterGrow.
        m_ButtonIntensify.SetEnable(false);
        m_TextIntensifyPrice.text = "0";
    }

    /// <summary>
    /// Empties all five slots and the panel. Callers such as OnClickMainIcon and
    /// InfensifyAnimateDone follow it with CharacterUIManager.ResetDisableIntensify(true).
    /// </summary>
    public void ReSet()
    {
        m_Price = 0;
        for (int i = 0; i < 5; ++i)
        {
            m_CharacterItems[i].ReSet(false);
            m_bCharacterItmeEnable[i] = false;
        }
        ResetUI();
    }

    /// <summary>
    /// Blanks both the current and the preview sides, hides the three ability rows and shows a
    /// price of 0. Slot flags and m_Price are not touched.
    /// </summary>
    void ResetUI()
    {
        m_TextLevel.text = string.Empty;
        m_TextLevel2.text = string.Empty;

        m_TextLevelPersent.text = string.Empty;
        m_TextLevelPersent2.text = string.Empty;

        m_ImageTextBarBlue.fillAmount = 0;
        m_ImageTextBarRed.fillAmount = 0;
        
        m_TextOption1.text = string.Empty;
        m_TextOptionPersent1.text = string.Empty;
        m_TextOptionPersent1A.text = string.Empty;

		m_TextOption2.text = string.Empty;
		m_TextOptionPersent2.text = string.Empty;
		m_TextOptionPersent2A.text = string.Empty;

		m_TextOption3.text = string.Empty;
		m_TextOptionPersent3.text = string.Empty;
		m_TextOptionPersent3A.text = string.Empty;

        m_TextOption1.transform.parent.gameObject.SetActive(false);
        m_TextOption2.transform.parent.gameObject.SetActive(false);
        m_TextOption3.transform.parent.gameObject.SetActive(false);

        m_ButtonIntensify.SetEnable(false);

        m_TextIntensifyPrice.text="0";
    }

    /// <summary>
    /// Sends the real strengthening request (last argument 1) only when at least one ingredient is
    /// placed; with just a main character the tap does nothing. Gold is checked against m_Price
    /// from the last preview, and a shortage shows a message and sends nothing.
    /// </summary>
    public void OnClickIntensify()
    {
        if (m_bCharacterItmeEnable[1] == true || m_bCharacterItmeEnable[2] == true || m_bCharacterItmeEnable[3] == true || m_bCharacterItmeEnable[4] == true)
        {
            if (LoginInfo.GameMoney < m_Price)
            {
                MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("강화 비용이 부족합니다.")));
                return;
            }

            long[] nItemIdx = new long[5];
            for (int i = 0; i < nItemIdx.Length; ++i)
            {
                // Empty slots are sent as item index 0.
                nItemIdx[i] = m_bCharacterItmeEnable[i] ? m_CharacterInfo[i].nItemIdx : 0;
            }

            CSR_CP_CHARACTER_GROW_COMPUTE.Set(nItemIdx[0], nItemIdx[1], nItemIdx[2], nItemIdx[3], nItemIdx[4], 1);
            SocketManager.SendPacket(COMM_MSG.CSR_CP_CHARACTER_GROW_COMPUTE);
        }
    }

    /// <summary>
    /// Starts the particle effect and returns how long to wait before the count-up: 1.7 seconds
    /// plus 0.1 per placed ingredient, so three ingredients give 2.0 seconds. The effect gets the
    /// main view's icon panel in position 0 and null for each empty ingredient slot.
    /// </summary>
    float StartEffect()
    {
        float time = 1.7f;

        Transform[] t = new Transform[5];
        t[0] = m_CharacterItems[0].transform.FindChild("Layout_CharacterView").FindChild("Panel_Icon").transform;        

        for (int i = 1; i < 5; ++i)
        {
            if(m_bCharacterItmeEnable[i])
            {
                t[i] = m_CharacterItems[i].transform;
                time += 0.1f;
            }
            else
            {
                t[i] = null;
            }
        }

        StartCoroutine(ParticleUIManager.instance.ShowEffectIntensify(t));

        return time;
    }

    /// <summary>
    /// Places the tapped card in a free slot and refreshes the preview.
    /// </summary>
    internal void OnClickCharacterItem(CharacterItem characterItem)
    {
        SetItem(characterItem);
        RequestIntensifyCompute();
    }

    /// <summary>
    /// Finds the slot holding the tapped card by item index and acts on the first match only.
    /// Taking back the main character clears every slot, while taking back an ingredient frees just
    /// that slot. A card found in no slot changes nothing and sends no request.
    /// </summary>
    internal void OnClickDisableCharacterItem(CharacterItem characterItem)
    {
        for (int i = 0; i < 5; ++i)
        {
            if (m_bCharacterItmeEnable[i] == true )
            {
                if (characterItem.m_charcter.nItemIdx == m_CharacterInfo[i].nItemIdx)
                {
                    if (i == 0)
                    {
                        OnClickMainIcon();
                    }
                    else
                    {
                        ResetSubItem(i);
                    }
                    break;
                }
            }
        }
    }

    internal void Init()
    {
        ReSet();
    }    

    /// <summary>
    /// Stops a running count-up first so it cannot keep writing into the emptied panel. After ReSet
    /// no ingredient is left, so the final request only blanks the panel locally.
    /// </summary>
    public void OnClickMainIcon()
    {
        if (AnimateCoroutine != null)
        {
            StopCoroutine(AnimateCoroutine);
        }

        if (m_bCharacterItmeEnable[0] == true)
        {
            ReSet();
            CharacterUIManager.instance.ResetDisableIntensify(true);
        }
        RequestIntensifyCompute();
    }

    /// <summary>
    /// Frees ingredient slot n and passes its CharacterInfo to CharacterUIManager.ResetDisable. It
    /// refreshes the preview even if the slot was already empty. Freeing the last ingredient makes
    /// the refresh redraw the main character locally instead of asking the server.
    /// </summary>
    void ResetSubItem(int n)
    {
        if (m_bCharacterItmeEnable[n] == true)
        {
            m_bCharacterItmeEnable[n] = false;
            m_CharacterItems[n].ReSet(false);
            CharacterUIManager.instance.ResetDisable(m_CharacterInfo[n]);
        }
        RequestIntensifyCompute();
    }

    /// <summary>
    /// Button handlers for the four ingredient icons, each freeing its own slot.
    /// </summary>
    public void OnClickSubIcon1()
    {
        ResetSubItem(1);
    }

    public void OnClickSubIcon2()
    {
        ResetSubItem(2);
    }

    public void OnClickSubIcon3()
    {
        ResetSubItem(3);
    }

    public void OnClickSubIcon4()
    {
        ResetSubItem(4);
    }

    /// <summary>
    /// Chooses by slot state. With any ingredient placed it sends a preview request (last argument
    /// 0), and the panel is filled when RecvCharacterGrow answers. With only the main character it
    /// redraws the current stats locally, and with nothing placed it blanks the panel.
    /// </summary>
    void RequestIntensifyCompute()
    {
        if (m_bCharacterItmeEnable[1] == true || m_bCharacterItmeEnable[2] == true || m_bCharacterItmeEnable[3] == true || m_bCharacterItmeEnable[4] == true)
        {
            long[] nItemIdx = new long[5];
            for (int i = 0; i < nItemIdx.Length; ++i)
            {
                // Empty slots are sent as index 0, as in OnClickIntensify.
                nItemIdx[i] = m_bCharacterItmeEnable[i] ? m_CharacterInfo[i].nItemIdx : 0;
            }

            CSR_CP_CHARACTER_GROW_COMPUTE.Set(nItemIdx[0], nItemIdx[1], nItemIdx[2], nItemIdx[3], nItemIdx[4], 0);
            SocketManager.SendPacket(COMM_MSG.CSR_CP_CHARACTER_GROW_COMPUTE);
        }
        else if (m_bCharacterItmeEnable[0] == true)
        {
            print("RequestIntensifyCompute2");
            ResetUI();
            UpdateUI(m_CharacterItems[0].m_charcter);
        }
        else
        {
            print("RequestIntensifyCompute3");
            ResetUI();
        }
    }

    /// <summary>
    /// Handles the server reply for both request kinds, and an nLv of -1 makes either kind return
    /// without changes. Run type 0 fills the preview side from the predicted values, and run type 1
    /// starts the effect and schedules the count-up. Any other run type is ignored.
    /// </summary>
    internal void RecvCharacterGrow(int nRunType, int nLv, int nChangeExp, int nExpMax, int nAbility1, int nAbility2, int nAbility3, long nNeedMoney,long nUserMoney)
    {
        if (nRunType == 0)
        {
            if (nLv == -1)
            {
                return;
            }
            m_TextLevel2.text = "Lv . " + nLv.ToString();

            float fLevelPersent;
            if (nExpMax == 0)
            {
                fLevelPersent = 0f;
            }
            else
            {
                fLevelPersent = (((float)nChangeExp) / ((float)nExpMax));
            }

            // Uses the same truncation as the current side, so 250 of 400 exp shows (62%).
            m_TextLevelPersent2.text = string.Format("({0}%)", (int)(fLevelPersent * 100));
            m_ImageTextBarRed.fillAmount = fLevelPersent;

            // When the preview reaches another level, the blue bar is emptied so the red bar shows
            // the new level's progress alone; at the same level it shows the current progress.
            if (m_CharacterInfo[0].nLv != nLv)
            {
                m_ImageTextBarBlue.fillAmount = 0;
            }
            else
            {
                m_ImageTextBarBlue.fillAmount = m_CharacterInfo[0].nExpMax == 0 ? 0f : ((float)m_CharacterInfo[0].nExp) / ((float)m_CharacterInfo[0].nExpMax);
            }

            // The ability unit comes from the character held by the slot-0 view, not from the
            // reply.
            if (m_CharacterItems[0].m_charcter.nAbilityType1 == 1)
            {
                m_TextOptionPersent1A.text = string.Format("{0}%", nAbility1);
            }
            else
            {
                m_TextOptionPersent1A.text = string.Format("{0}", nAbility1);
            }

            if (m_CharacterItems[0].m_charcter.nAbilityType2 == 1)
            {
                m_TextOptionPersent2A.text = string.Format("{0}%", nAbility2);
            }
            else
            {
                m_TextOptionPersent2A.text = string.Format("{0}", nAbility2);
            }

            if (m_CharacterItems[0].m_charcter.nAbilityType3 == 1)
            {
                m_TextOptionPersent3A.text = string.Format("{0}%", nAbility3);
            }
            else
            {
                m_TextOptionPersent3A.text = string.Format("{0}", nAbility3);
            }

            // The cost is kept so that OnClickIntensify checks gold against the same value that is
            // shown.
            m_TextIntensifyPrice.text = GD.ToCommaString(nNeedMoney);
            m_Price = nNeedMoney;
            // The button needs gold of at least the cost, as OnClickIntensify's check does. It is
            // never switched off here.
            if (LoginInfo.GameMoney >= nNeedMoney)
            {
                m_ButtonIntensify.SetEnable(true);
            }
        }
        else if (nRunType == 1)
        {
            if (nLv == -1)
            {
                return;
            }
            // The count-up waits for the effect length returned by StartEffect.
            float time = StartEffect();
            StartCoroutine(CharacterGrowAnimation(nRunType, nLv, nChangeExp, nExpMax, nAbility1, nAbility2, nAbility3, nNeedMoney, nUserMoney,time));
        }
    }

    /// <summary>
    /// Waits for the effect, redraws the panel from the stored character, then counts up from the
    /// stored level and exp to the reply's values over one second. Start values are read from
    /// m_CharacterInfo[0] before UpdateCharacterItem passes the new values to CharacterUIManager.
    /// Gold and the top bar are then updated from nUserMoney.
    /// </summary>
    internal IEnumerator CharacterGrowAnimation(int nRunType, int nLv, int nChangeExp, int nExpMax, int nAbility1, int nAbility2, int nAbility3, long nNeedMoney, long nUserMoney, float time)
    {
        yield return new WaitForSeconds(time);
        ResetUI();
        UpdateUI(m_CharacterInfo[0]);
        // These new-level texts are overwritten as soon as the count-up starts, since
        // StartCoroutine runs it up to its first yield from the old level.
        m_TextLevel.text = "Lv . " + nLv.ToString();

        float fLevelPersent;
        if (nExpMax == 0)
        {
            fLevelPersent = 0f;
        }
        else
        {
            fLevelPersent = (((float)nChangeExp) / ((float)nExpMax));
        }

        m_TextLevelPersent.text = "(" + ((int)(fLevelPersent * 100)).ToString() + "%)";
        // The red preview bar is emptied, and only the blue bar moves during the count-up.
        m_ImageTextBarRed.fillAmount = 0f;
        
        m_TextIntensifyPrice.text = GD.ToCommaString(nNeedMoney);

        // Only a later preview reply turns the button back on.
        m_ButtonIntensify.SetEnable(false);
        float fOldLevelPersent;
        if (m_CharacterInfo[0].nExpMax == 0)
        {
            fOldLevelPersent = 0f;
        }
        else
        {
            fOldLevelPersent = (((float)m_CharacterInfo[0].nExp) / ((float)m_CharacterInfo[0].nExpMax));
        }
        // Level and percent are packed as level*100 plus percent so that one number can be
        // interpolated: Lv 3 at 45% is 345, and Lv 5 at 20% is 520.
        int start = m_CharacterInfo[0].nLv  * 100 + (int)(fOldLevelPersent*100);
        int end = nLv * 100 + (int)(fLevelPersent * 100);
        // Ability start values are the stored ones cast to int, and the end values come from the
        // reply.
        AnimateCoroutine = InfensifyAnimate(start, end, (int)m_CharacterInfo[0].nAbility1, nAbility1, (int)m_CharacterInfo[0].nAbility2, nAbility2, (int)m_CharacterInfo[0].nAbility3, nAbility3,1f);
        StartCoroutine(AnimateCoroutine);

        UpdateCharacterItem(m_CharacterInfo[0], nLv, nChangeExp, nExpMax, nAbility1, nAbility2, nAbility3);
        LoginInfo.GameMoney = nUserMoney;
        TopUIManaer.instance.UpdateUI();
    }

    void UpdateCharacterItem(CharacterInfo characterInfo, int nLv, int nChangeExp, int nExpMax, int nAbility1, int nAbility2, int nAbility3)
    {
        CharacterUIManager.instance.UpdateCharcter(characterInfo.nItemIdx, nLv, nChangeExp, nExpMax, nAbility1, nAbility2, nAbility3);
    }

    /// <summary>
    /// Each frame moves linearly from startNum to endNum by elapsed over total time, then splits
    /// the number back into level (num/100) and percent (num%100). Halfway from 345 to 520 gives
    /// 345+87=432, so Lv 4 at 32%. Time is clamped at 0, so the last frame uses a ratio of 1 and
    /// lands exactly on the end values.
    /// </summary>
    IEnumerator InfensifyAnimate(int startNum, int endNum, int nAbility1Start, int nAbility1End, int nAbility2Start, int nAbility2End, int nAbility3Start, int nAbility3End, float totalTime)
    {
        float time = totalTime;
        int num = startNum;
        int oldLevel = startNum / 100;
        int level = startNum / 100;

        int ability1 = nAbility1Start;
        int ability2 = nAbility2Start;
        int ability3 = nAbility3Start;

        while (time > 0)
        {
            time -= Time.deltaTime;
            if(time<0)
            {
                time = 0;
            }
            float timeRetio = (totalTime - time) / totalTime;
            num = startNum + (int)((endNum - startNum) * timeRetio);

            // The bar shows only the percent part, so it wraps back to empty each time the level
            // goes up.
            m_ImageTextBarBlue.fillAmount = (num % 100) * 0.01f;

			oldLevel = level;
			level = num / 100;
            int Persent = num % 100;
            m_TextLevel.text = "Lv ." + level.ToString();
            m_TextLevelPersent.text = "(" + Persent.ToString() + "%)";

            // The level badge on the main view is rewritten only when the level changes.
            if (oldLevel!=level)
            {
                m_CharacterItems[0].SetLevel(level);
            }

            // An ability whose start is 0 is not animated and keeps the text UpdateUI wrote.
            if (nAbility1Start != 0)
            {
                ability1 = nAbility1Start + (int)((nAbility1End - nAbility1Start) * timeRetio);
                if (m_CharacterInfo[0].nAbilityType1 == 1)
                {
                    m_TextOptionPersent1.text = string.Format("{0}%", ability1);
                }
                else
                {
                    m_TextOptionPersent1.text = string.Format("{0}", ability1);
                }
            }
            if (nAbility2Start != 0)
            {
                ability2 = nAbility2Start + (int)((nAbility2End - nAbility2Start) * timeRetio);
                if (m_CharacterInfo[0].nAbilityType2 == 1)
                {
                    m_TextOptionPersent2.text = string.Format("{0}%", ability2);
                }
                else
                {
                    m_TextOptionPersent2.text = string.Format("{0}", ability2);
                }
            }
            if (nAbility3Start != 0)
            {
                ability3 = nAbility3Start + (int)((nAbility3End - nAbility3Start) * timeRetio);
                if (m_CharacterInfo[0].nAbilityType3 == 1)
                {
                    m_TextOptionPersent3.text = string.Format("{0}%", ability3);
                }
                else
                {
                    m_TextOptionPersent3.text = string.Format("{0}", ability3);
                }
            }
            yield return null;
        }
        // Reached only when the loop ends on its own, so a count-up stopped by OnClickMainIcon
        // skips it.
        InfensifyAnimateDone();
    }

    /// <summary>
    /// Re-sorts the list around the strengthened character. When its stored level is 10, the panel
    /// is cleared as in OnClickMainIcon, so the main slot is emptied.
    /// </summary>
    void InfensifyAnimateDone()
    {
        AnimateCoroutine = null;
        CharacterUIManager.instance.SortCharacterItem(m_CharacterInfo[0].nItemIdx);
        if (m_CharacterInfo[0].nLv == 10)
        {
            ReSet();
            CharacterUIManager.instance.ResetDisableIntensify(true);
        }
    }

    /// <summary>
    /// Asks CharacterUIManager to remove the character shown in slot view n. It then frees the slot
    /// like ResetSubItem does, but sends no new preview request.
    /// </summary>
    void RemoveSubItem(int n)
    {
        CharacterUIManager.instance.RemoveItem(m_CharacterItems[n].m_charcter.nItemIdx);
        if (m_bCharacterItmeEnable[n] == true)
        {
            m_bCharacterItmeEnable[n] = false;
            m_CharacterItems[n].ReSet(false);
            CharacterUIManager.instance.ResetDisable(m_CharacterInfo[n]);
        }
    }

    /// <summary>
    /// Frees slot i only when it is filled; for an empty slot this does nothing.
    /// </summary>
    internal void RemoveItem(int i)
    {
        if (m_bCharacterItmeEnable[i] == true)
        {
            RemoveSubItem(i);
        }
    }
}
