/*
 * Draws a signed integer as a row of UI images taken from a sprite font, with digit slots filled
 * from the ones digit upward, thousands separators and a plus or minus sign. SetValue shows a
 * number at once, while SetValueAniStart runs a coroutine that counts up from zero and redraws
 * every 0.05 seconds. Both paths go through UpdateUI, which reads m_VisibleValue, so the displayed
 * number and the target in m_TrueValue may differ during an animation. Awake must run before
 * SetAline, because it looks up the layout group on the child named "Numbers".
 */
using UnityEngine;
using System.Collections;

public class ImageFont : MonoBehaviour {

    public bool m_bCenter;

    /// <summary>
    /// The number currently drawn, which UpdateUI reads; during an animation it trails m_TrueValue.
    /// </summary>
    public long m_VisibleValue = 0;

    /// <summary>
    /// The target number that an animation ends on.
    /// </summary>
    public long m_TrueValue = 0;

    public E_TYPE m_eType;

    public SpriteFont m_SpriteFont;

    /// <summary>
    /// Digit slots where index 0 holds the ones digit and each higher index holds the next digit to
    /// the left; the slots after the last digit may hold zero padding or the sign.
    /// </summary>
    public UnityEngine.UI.Image[] m_FontImage;
    /// <summary>
    /// Comma slot i is shown only when the magnitude is at least 1000 to the power i+1.
    /// </summary>
    public UnityEngine.UI.Image[] m_CommaImage;

    private UnityEngine.UI.HorizontalLayoutGroup layout;

    private void Awake()
    {

        layout =  transform.FindChild("Numbers").GetComponent<UnityEngine.UI.HorizontalLayoutGroup>();

    }
    public enum E_ALINE
    {
        CENTER,
        RIGHT,
        LEFT,
    }

    public enum E_TYPE
    {
        NOT_SHOW = 0,
        FIXED,
        FIXED_FILL0,
        VARIABLE,
    }

	public void Start () {
        
	}

    /// <summary>
    /// Sets the child alignment of the "Numbers" layout group, so it fails if Awake has not run
    /// yet.
    /// </summary>
    public void SetAline(TextAnchor aline) { 
        layout.childAlignment = aline;
    }

    public void SetValue(long value)
    {
        m_VisibleValue = value;
        m_TrueValue = value;
        UpdateUI();
    }
    
    /// <summary>
    /// Lays out digits, then the sign, according to m_eType. For example, -1234 with six slots
    /// shows 4,3,2,1 and then a minus in slot 4 under VARIABLE, or 4,3,2,1,0 and a minus in slot 5
    /// under FIXED_FILL0. When the digits use every slot, no sign is drawn.
    /// </summary>
    private void UpdateUI()
    {
        if (m_SpriteFont == null)
        {
            return;
        }
        long magnitude = 0;
        bool sign = true;
        if (m_VisibleValue > 0)
        {
            sign = true;
            magnitude = m_VisibleValue;
        }
        else if (m_VisibleValue < 0)
        {
            sign = false;
            magnitude = -m_VisibleValue;
        }
        else {
            sign = true;
            magnitude = 0;
        }
        long rest = magnitude;
        for (int i = 0; i < m_CommaImage.Length; i++)
        {
            // Drops one group of three digits each pass, so 1234 shows comma 0 and hides comma 1.
            rest /= 1000;
            if (rest != 0)
            {
                m_CommaImage[i].sprite = m_SpriteFont.m_SpriteComma;
                m_CommaImage[i].gameObject.SetActive(true);
            }
            else
            {
                m_CommaImage[i].gameObject.SetActive(false);
            }          
        }
        // Every digit slot is hidden first, so slots left over from a longer earlier value
        // disappear.
        for (int i = 0; i < m_FontImage.Length;i++)
        {
            m_FontImage[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_FontImage.Length;i++)
        {
            if (magnitude != 0)
            {
                m_FontImage[i].sprite = m_SpriteFont.m_SpriteDigit[magnitude % 10];
                m_FontImage[i].gameObject.SetActive(true);
                magnitude /= 10;
            }
            else 
            {
                 // The value is zero, so a single "0" is drawn and no sign or padding follows.
                 if (i == 0) 
	             {                     
                      m_FontImage[i].sprite = m_SpriteFont.m_SpriteDigit[0];
                      m_FontImage[i].gameObject.SetActive(true);

                      if (m_eType == E_TYPE.FIXED_FILL0)
	                  {
                          break;
	                  }
                      else
	                  {
                          return;
	                  }
	             }
                else
	             {                     	
                    
                     switch(m_eType)
	                 {
                         case E_TYPE.FIXED_FILL0:
                             // The last slot takes the sign, and every slot before it is padded
                             // with zero.
                             if (i == m_FontImage.Length - 1)
	                            {
                                    if (sign)
                                    {
                                        m_FontImage[i].sprite = m_SpriteFont.m_SpritePlus;
                                        m_FontImage[i].gameObject.SetActive(true);
                                    }
                                    else 
                                    {
                                        m_FontImage[i].sprite = m_SpriteFont.m_SpriteMinus;
                                        m_FontImage[i].gameObject.SetActive(true);
                                    }
	                            }
                                else 
                                {
                                    m_FontImage[i].sprite = m_SpriteFont.m_SpriteDigit[0];
                                    m_FontImage[i].gameObject.SetActive(true);
                                }
                             break;
                         case E_TYPE.VARIABLE:
                             if (sign)
                             {
                                 m_FontImage[i].sprite = m_SpriteFont.m_SpritePlus;
                                 m_FontImage[i].gameObject.SetActive(true);
                             }
                             else
                             {
                                 m_FontImage[i].sprite = m_SpriteFont.m_SpriteMinus;
                                 m_FontImage[i].gameObject.SetActive(true);
                             }
                             return;
                         case E_TYPE.NOT_SHOW:
                             return;
                         case E_TYPE.FIXED:
                             if (sign) {
                                 // FIXED puts the sign in the last slot and leaves the slots
                                 // between it and the digits hidden.
                                 m_FontImage[m_FontImage.Length - 1].sprite = m_SpriteFont.m_SpritePlus;
                                 m_FontImage[m_FontImage.Length - 1].gameObject.SetActive(true);
                             } else {
                                 m_FontImage[m_FontImage.Length - 1].sprite = m_SpriteFont.m_SpriteMinus;
                                 m_FontImage[m_FontImage.Length - 1].gameObject.SetActive(true);
                             }
                             
                             return;
                         
	                 }
	             }
            }
        }           

    }

    /// <summary>
    /// The count starts from zero. If value is 0, PlayAni does nothing and the UI is not redrawn.
    /// </summary>
    internal void SetValueAniStart(int value, float time)
    {
        m_VisibleValue = 0;
        m_TrueValue = value;
        StartCoroutine(PlayAni(time));
    }

    System.Collections.IEnumerator PlayAni(float time)
    {
        // The coroutine takes 20 steps per second of time, so time 1.0 gives 20 steps, and step 10
        // shows half of the target. A time under 0.05 gives zero steps, so the display jumps
        // straight to the end value.
        int n = (int)(time * 20f);
        if (m_VisibleValue != m_TrueValue)
        {
            for (int i = 0; i < n; i++)
            {
                yield return new WaitForSeconds(0.05f);
                m_VisibleValue = (int)((1.0f / n) * i * m_TrueValue);
                UpdateUI();

            }
            // Sets the exact target at the end, because the last scaled step stays short of it.
            m_VisibleValue = m_TrueValue;
            UpdateUI();
        }
    }

    /// <summary>
    /// The Image is on this same object, so this switches the whole number on or off along with
    /// every slot.
    /// </summary>
    public void SetEnable(bool b) { 
        GetComponent<UnityEngine.UI.Image>().gameObject.SetActive(b);
        for (int i=0;i< m_CommaImage.Length;i++){ 
             m_CommaImage[i].gameObject.SetActive(b);        
        }
        for (int i = 0; i < m_FontImage.Length; i++)
        {
            m_FontImage[i].gameObject.SetActive(b);
        }
    }

    /// <summary>
    /// UpdateUI is not called here, so the new font only shows at the next SetValue or animation
    /// step.
    /// </summary>
    internal void SetFont(SpriteFont sf)
    {
        m_SpriteFont = sf;
    }
}
