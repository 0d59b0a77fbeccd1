/*
 * Drives a scripted tutorial as a numbered step machine. Next advances m_TutorialIdx by one and
 * runs that step's action: it shows a localized message, calls TutorialSelect on the player, or
 * toggles the finger hints over the drop and pass buttons. OnClickMessage and CheckNext are the
 * two ways steps advance here. The isSelectable queries let game input through only for the tiles
 * and buttons the current step expects. Init and Close both rewind to the start, and Close also
 * hides every hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour 
{

    /// <summary>
    /// Values are implicit and consecutive, so the name after TUTORIAL16 holds 17, not 19, and
    /// TUTORIAL34 holds 32. Next depends on this because it adds 1.
    /// </summary>
    private enum TUTOROAL_INDEX
    {
        TUTORIAL0 = 0,
        TUTORIAL1,
        TUTORIAL2,
        TUTORIAL3,
        TUTORIAL4,
        TUTORIAL5,
        TUTORIAL6,
        TUTORIAL7,
        TUTORIAL8,
        TUTORIAL9,
        TUTORIAL10,
        TUTORIAL11,
        TUTORIAL12,
        TUTORIAL13,
        TUTORIAL14,
        TUTORIAL15,
        TUTORIAL16,
        TUTORIAL19,
        TUTORIAL20,
        TUTORIAL21,
        TUTORIAL22,
        TUTORIAL23,
        TUTORIAL24,
        TUTORIAL25,
        TUTORIAL26,
        TUTORIAL27,
        TUTORIAL28,
        TUTORIAL29,
        TUTORIAL30,
        TUTORIAL31,
        TUTORIAL32,
        TUTORIAL33,
        TUTORIAL34,
    };


	private static TutorialManager m_instance = null;

    /// <summary>
    /// Shared by Next, CheckNext and every isSelectable query; all step behaviour keys off it.
    /// </summary>
    private TUTOROAL_INDEX m_TutorialIdx = TUTOROAL_INDEX.TUTORIAL0;

	private GameObject Panel_Message = null;
	private Text strMessge = null;

    private FingerAnimation DropFinger = null;
    private FingerAnimation PassFinger = null;

	/// <summary>
	/// Found on first use and cached; Unity's null check finds it again once the cached one is
	/// destroyed.
	/// </summary>
	public static TutorialManager instance 
	{
		get 
		{
			if(!m_instance) 
			{
				m_instance = FindObjectOfType<TutorialManager>();
			}
			return m_instance;
		}
	}

	void Awake()
	{
        Panel_Message = transform.FindChild("Panel_Message").gameObject;
        strMessge = Panel_Message.transform.FindChild("Panel_MessageBax").FindChild("Text_Message").GetComponent<Text>();

        // The finger hints live under the game UI's drop and pass buttons, not under this object.
        DropFinger = GameUIManager.instance.transform.FindChild("Button_Drop").FindChild("Canvas_Finger").FindChild("Panel_Finger").GetComponent<FingerAnimation>();
        PassFinger = GameUIManager.instance.transform.FindChild("Button_Pass").FindChild("Canvas_Finger").FindChild("Panel_Finger").GetComponent<FingerAnimation>();
	}


    /// <summary>
    /// Only rewinds the index; the panel and hints stay as they are, unlike Close.
    /// </summary>
    internal void Init()
    {
        m_TutorialIdx = TUTOROAL_INDEX.TUTORIAL0;
    }

    /// <summary>
    /// Rewinds the index and hides the message panel and both fingers, so the next run starts from
    /// a blank screen.
    /// </summary>
    internal void Close()
    {
        m_TutorialIdx = TUTOROAL_INDEX.TUTORIAL0;
        Panel_Message.SetActive(false);
        DropFinger.SetEnable(false);
        PassFinger.SetEnable(false);
    }

    internal void Next()
    {
        // Enum addition has no bounds, so after TUTORIAL34 the index keeps rising to values that
        // no case matches, and each call does nothing.
        m_TutorialIdx = m_TutorialIdx + 1;

        switch (m_TutorialIdx)
        {
            // Message steps wait for OnClickMessage, which hides the panel and calls Next again.
            case TUTOROAL_INDEX.TUTORIAL1:
                SetMessage(MyLocalize.Get("Tutorial1"));
                Panel_Message.SetActive(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL2:
                SetMessage(MyLocalize.Get("Tutorial2"));
                Panel_Message.SetActive(true);
                break;
            // Steps with no message call TutorialSelect on the player and move on through
            // CheckNext or other calls to Next.
            case TUTOROAL_INDEX.TUTORIAL3:

                GameDealer.instance.PlayerUser.TutorialSelect(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL4:
                // From here the localization keys lag the step names: TUTORIAL4 shows Tutorial3,
                // and TUTORIAL19 shows Tutorial8.
                SetMessage(MyLocalize.Get("Tutorial3"));
                Panel_Message.SetActive(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL5:
                SetMessage(MyLocalize.Get("Tutorial4"));
                Panel_Message.SetActive(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL6:
                GameDealer.instance.PlayerUser.TutorialSelect(true);

                break;
            case TUTOROAL_INDEX.TUTORIAL7:
                SetMessage(MyLocalize.Get("Tutorial5"));
                Panel_Message.SetActive(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL8:

                DropFinger.SetEnable(true);
                break;
            // SetMessage also activates the panel, so steps from here show text without a separate
            // SetActive call.
            case TUTOROAL_INDEX.TUTORIAL9:
                DropFinger.SetEnable(false);
                SetMessage(MyLocalize.Get("Tutorial6"));
                break;

            // Has no action; CheckNext advances past it as soon as it is called.
            case TUTOROAL_INDEX.TUTORIAL10:

                break;
            case TUTOROAL_INDEX.TUTORIAL11:
                GameDealer.instance.PlayerUser.TutorialSelect(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL12:
                DropFinger.SetEnable(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL13:
                DropFinger.SetEnable(false);
                break;

            case TUTOROAL_INDEX.TUTORIAL14:
                SetMessage(MyLocalize.Get("Tutorial7"));
                break;

            case TUTOROAL_INDEX.TUTORIAL15:
                PassFinger.SetEnable(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL16:
                PassFinger.SetEnable(false);
                break;

            


            case TUTOROAL_INDEX.TUTORIAL19:
                SetMessage(MyLocalize.Get("Tutorial8"));
                break;

            case TUTOROAL_INDEX.TUTORIAL20:
                SetMessage(MyLocalize.Get("Tutorial9"));
                break;
            // This step and the next are the only ones that pass false to TutorialSelect.
            case TUTOROAL_INDEX.TUTORIAL21:
                SetMessage(MyLocalize.Get("Tutorial10"));
                GameDealer.instance.PlayerUser.TutorialSelect(false);

                break;
            case TUTOROAL_INDEX.TUTORIAL22:
                SetMessage(MyLocalize.Get("Tutorial11"));
                GameDealer.instance.PlayerUser.TutorialSelect(false);
                break;
            case TUTOROAL_INDEX.TUTORIAL23:
                SetMessage(MyLocalize.Get("Tutorial12"));
                break;

            case TUTOROAL_INDEX.TUTORIAL24:
                GameDealer.instance.PlayerUser.TutorialSelect(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL25:
                DropFinger.SetEnable(true);

                break;
            case TUTOROAL_INDEX.TUTORIAL26:
                DropFinger.SetEnable(false);
                break;

            case TUTOROAL_INDEX.TUTORIAL27:
                GameDealer.instance.PlayerUser.TutorialSelect(true);

                break;
            case TUTOROAL_INDEX.TUTORIAL28:
                DropFinger.SetEnable(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL29:
                DropFinger.SetEnable(false);
                break;

            case TUTOROAL_INDEX.TUTORIAL30:
                GameDealer.instance.PlayerUser.TutorialSelect(true);

                break;
            case TUTOROAL_INDEX.TUTORIAL31:
                DropFinger.SetEnable(true);
                break;
            case TUTOROAL_INDEX.TUTORIAL32:
                DropFinger.SetEnable(false);
                break;
        }
    }

	private void SetMessage(string str)
	{
		Panel_Message.SetActive(true);
		strMessge.text = str;
	}
	/// <summary>
	/// Bound to the message panel: closing the panel is what advances message steps.
	/// </summary>
	public void OnClickMessage()
	{
        Panel_Message.SetActive(false);
        Next();
	}

	/// <summary>
	/// True while the message panel is showing.
	/// </summary>
	internal bool OnMessage()
	{
		return Panel_Message.active;
	}

    /// <summary>
    /// Filters tiles per step, and any step not listed rejects every tile. Example at TUTORIAL21: a
    /// CLOUD 7 passes on its number alone, a CLOUD 8 fails, and a STAR 8 passes.
    /// </summary>
    internal bool isSelectablePieece(Pai pai)
    {
        switch (m_TutorialIdx)
        {
            case TUTOROAL_INDEX.TUTORIAL6:
                if (pai.m_nNumber == 3 && pai.m_eMuni == E_MUNI.CLOUD)
                    return true;
                else
                    return false;

            case TUTOROAL_INDEX.TUTORIAL11:
                if(pai.m_nNumber == 13 && pai.m_eMuni == E_MUNI.CLOUD)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            case TUTOROAL_INDEX.TUTORIAL21:
                if(pai.m_nNumber == 7 || (pai.m_nNumber == 8 && pai.m_eMuni == E_MUNI.STAR))
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            case TUTOROAL_INDEX.TUTORIAL22:
            case TUTOROAL_INDEX.TUTORIAL24:
                // Accepts only STAR tiles numbered 4 through 8 inclusive.
                if (pai.m_eMuni == E_MUNI.STAR && (pai.m_nNumber >= 4 && pai.m_nNumber <= 8))
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            case TUTOROAL_INDEX.TUTORIAL27:
                // Any suit passes here; only the number is tested.
                if (pai.m_nNumber == 7 || pai.m_nNumber == 11)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            case TUTOROAL_INDEX.TUTORIAL30:
                // Requires the SUN 1, the last tile filter in the script.
                return pai.m_nNumber == 1 && pai.m_eMuni == E_MUNI.SUN;

            default:
                return false;
        }
    }

    /// <summary>
    /// The pass button is usable at just one step, TUTORIAL15, where the pass finger is shown.
    /// </summary>
    internal bool isSelectablePassButton()
    {
        if(m_TutorialIdx == TUTOROAL_INDEX.TUTORIAL15)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Allows the drop only with an exact selection size: one tile at steps 8, 12 and 31, five at
    /// 25 and 28. Any other count or step returns false.
    /// </summary>
    internal bool isSelectableDropButton()
    {
        switch(m_TutorialIdx)
        {
            case TUTOROAL_INDEX.TUTORIAL8:
            case TUTOROAL_INDEX.TUTORIAL12:
            case TUTOROAL_INDEX.TUTORIAL31:
                if(GameDealer.instance.PlayerUser.m_SeclectPai.Count == 1)
                {
                    return true;
                }
                break;
            case TUTOROAL_INDEX.TUTORIAL25:
            case TUTOROAL_INDEX.TUTORIAL28:
                if(GameDealer.instance.PlayerUser.m_SeclectPai.Count == 5)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Advances when the selected count equals what the step needs, one or five, and advances
    /// unconditionally at steps 10, 13, 16, 26 and 29.
    /// </summary>
    internal void CheckNext()
    {
        print("CheckNext" + m_TutorialIdx);

        switch (m_TutorialIdx)
        {
            case TUTOROAL_INDEX.TUTORIAL11:
                if (GameDealer.instance.PlayerUser.m_SeclectPai.Count == 1)
                {
                    Next();
                }
                break;
            case TUTOROAL_INDEX.TUTORIAL30:
            case TUTOROAL_INDEX.TUTORIAL6:
                 if (GameDealer.instance.PlayerUser.m_SeclectPai.Count == 1)
                 {
                     Next();
                 }
                 break;
            case TUTOROAL_INDEX.TUTORIAL24:
            case TUTOROAL_INDEX.TUTORIAL27:
                 if (GameDealer.instance.PlayerUser.m_SeclectPai.Count == 5)
                 {
                     Next();
                 }
                 break;
            case TUTOROAL_INDEX.TUTORIAL10:
            case TUTOROAL_INDEX.TUTORIAL13:
            case TUTOROAL_INDEX.TUTORIAL16:
            case TUTOROAL_INDEX.TUTORIAL26:
            case TUTOROAL_INDEX.TUTORIAL29:
                Next();
                break;
        }
    }


}
