/*
 * Shows a sprite chosen by index from one of four arrays, picked by the device's system language,
 * then resizes the Image to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLangSelecter : MonoBehaviour
{

    public Sprite[] m_SpritEn;
    public Sprite[] m_SpritKr;
    public Sprite[] m_SpritCh;
    public Sprite[] m_SpritJp;

    private Image m_Image;


    void Awake()
    {
        m_Image = GetComponent<Image>();
        SetImageIndex(0);
    }

    public void SetImageIndex(int n)
    {
        // Only the English array length is checked, so the other language arrays must be at least
        // as long. An out-of-range index keeps the current sprite but still enables and resizes
        // the Image.
        if (n < m_SpritEn.Length)
        {
            gameObject.GetComponent<Image>().sprite = GetSprite(n);
        }
        GetComponent<Image>().enabled = true;
        SetLocalizeSize();
    }

    private Sprite GetSprite(int n)
    {
        // All three Chinese variants share m_SpritCh; any language not listed falls back to
        // English.
        switch (Application.systemLanguage)
        {


            case SystemLanguage.Korean: return m_SpritKr[n];
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese: return m_SpritCh[n];
            case SystemLanguage.Japanese: return m_SpritJp[n];
            default: return m_SpritEn[n];
        }
    }

    private void SetLocalizeSize()
    {
        m_Image.SetNativeSize();
    }
}
