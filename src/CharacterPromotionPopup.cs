/*
 * Shows the result of a finished promotion. Awake resolves three option rows, an info text and a
 * CharacterItem view, and Set fills them from values passed in by CharacterPromotionManager. Each
 * row is shown only when its ability name is non-empty, and ability type 1 adds a percent sign to
 * its value. OnClickOk hides the popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterPromotionPopup : MonoBehaviour {

    /// <summary>
    /// Lazily found scene instance. FindObjectOfType does not return inactive objects, so the popup
    /// must be active when instance is first read, which follows
    /// CharacterUIManager.OpenPromotionPopup in the manager.
    /// </summary>
    private static CharacterPromotionPopup m_instance = null;
    public static CharacterPromotionPopup instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType<CharacterPromotionPopup>();
            }
            return m_instance;
        }
    }


    private Text m_TextOption1 = null;
    private Text m_TextOption2 = null;
    private Text m_TextOption3 = null;

    private Text m_TextOptionValue1 = null;
    private Text m_TextOptionValue2 = null;
    private Text m_TextOptionValue3 = null;

    /// <summary>
    /// Row root objects, toggled on each Set call so an empty ability hides its whole row instead
    /// of showing stale text.
    /// </summary>
    private GameObject m_objOption1 = null;
    private GameObject m_objOption2 = null;
    private GameObject m_objOption3 = null;

    private Text m_TextInfo = null;

    private CharacterItem m_CharacterItem = null;

    void Awake()
    {
        m_objOption1 = transform.FindChild("Panel_Box").FindChild("Panel_IconBox").FindChild("Panel_CharacterView").FindChild("Layout_CharacterView").FindChild("Panel_Info").FindChild("Layout_Info1").gameObject;
        m_objOption2 = transform.FindChild("Panel_Box").FindChild("Panel_IconBox").FindChild("Panel_CharacterView").FindChild("Layout_CharacterView").FindChild("Panel_Info").FindChild("Layout_Info2").gameObject;
        m_objOption3 = transform.FindChild("Panel_Box").FindChild("Panel_IconBox").FindChild("Panel_CharacterView").FindChild("Layout_CharacterView").FindChild("Panel_Info").FindChild("Layout_Info3").gameObject;
        
        m_TextOption1 = m_objOption1.transform.FindChild("Text").GetComponent<Text>();
        m_TextOptionValue1 = m_objOption1.transform.FindChild("Panel_Persent1").FindChild("Text").GetComponent<Text>();

        m_TextOption2 = m_objOption2.transform.FindChild("Text").GetComponent<Text>();
        m_TextOptionValue2 = m_objOption2.transform.FindChild("Panel_Persent1").FindChild("Text").GetComponent<Text>();

        m_TextOption3 = m_objOption3.transform.FindChild("Text").GetComponent<Text>();
        m_TextOptionValue3 = m_objOption3.transform.FindChild("Panel_Persent1").FindChild("Text").GetComponent<Text>();

        m_TextInfo = transform.FindChild("Panel_Box").FindChild("Text_Info").GetComponent<Text>();

        m_CharacterItem = transform.FindChild("Panel_Box").FindChild("Panel_IconBox").FindChild("Panel_CharacterView").GetComponent<CharacterItem>();
    }


    /// <summary>
    /// Rows with an empty name are hidden, not cleared, so their old text stays inside the inactive
    /// object. Values are formatted like the manager's: nAbility2 20 with type2 1 shows "20%", and
    /// with any other type shows "20".
    /// </summary>
    internal void Set(int nLv, int nItemClass, int nItemMaxClass, string strItemName, string strIConName, string strAName1, string strAName2, string strAName3, int nAbility1, int nAbility2, int nAbility3, int type1, int type2, int type3)
    {
        if (!strAName1.Equals(string.Empty))
        {
            m_objOption1.SetActive(true);
            m_TextOption1.text = strAName1;

            if (type1 == 1)
            {
                m_TextOptionValue1.text = string.Format("{0}%", nAbility1);
            }
            else
            {
                m_TextOptionValue1.text = string.Format("{0}", nAbility1);
            }
        }
        else
        {
            m_objOption1.SetActive(false);

        }

        if (!strAName2.Equals(string.Empty))
        {
            m_objOption2.SetActive(true);
            m_TextOption2.text = strAName2;

            if (type2 == 1)
            {
                m_TextOptionValue2.text = string.Format("{0}%", nAbility2);
            }
            else
            {
                m_TextOptionValue2.text = string.Format("{0}", nAbility2);
            }
        }
        else
        {
            m_objOption2.SetActive(false);

        }

        if (!strAName3.Equals(string.Empty))
        {
            m_objOption3.SetActive(true);
            m_TextOption3.text = strAName3;

            if (type3 == 1)
            {
                m_TextOptionValue3.text = string.Format("{0}%", nAbility3);
            }
            else
            {
                m_TextOptionValue3.text = string.Format("{0}", nAbility3);
            }
        }
        else
        {
            m_objOption3.SetActive(false);
        }

        // nItemClass is the single format argument for the localized info message.
        m_TextInfo.text = string.Format( MyLocalize.Get( "승급에 성공하여 N성 캐릭터를 획득하셨습니다."), nItemClass );

        // Hands level, class, max class, name and icon name to the view, which renders the
        // promoted character.
        m_CharacterItem.Set(nLv, nItemClass, nItemMaxClass, strItemName, strIConName);
    }

    /// <summary>
    /// Only deactivates the popup. The manager panel was already reset in PromotionPopup before
    /// this popup opened.
    /// </summary>
    public void OnClickOk()
    {
        print("OnClickOk");
        
        gameObject.SetActive(false);
    }
}
