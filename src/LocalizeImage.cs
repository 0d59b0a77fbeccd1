/*
 * Replaces an Image's sprite with a language-specific one from Resources/Image_Lang. The file name
 * is the current sprite's name plus _ch, _jp or _en; Korean keeps the original sprite. If the
 * suffixed file is missing, the unsuffixed name is tried, and failing that the sprite stays.
 * Images of type Simple are then resized to their sprite's native size. The static LoadInto1 picks
 * the Into_1 image by the same language choice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImage : MonoBehaviour {

    private Image m_Image;
    private String m_SpriteName;
    
	void Awake ()
    {
        m_Image = GetComponent<Image>();
        // An Image with no sprite is left untouched, because the lookup needs the sprite's name.
        if (m_Image.sprite != null)
        {
            m_SpriteName = m_Image.sprite.name;
            SetSprite();
            // Only Simple images are resized; sliced and tiled images keep their layout size. On
            // Korean systems the original sprite is still resized.
            if(m_Image.type == Image.Type.Simple)
            {
                SetLocalizeSize();
            }
            
        }
	}

    private void SetSprite()
    {
        Sprite sprite = null;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                return;
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                sprite = Resources.Load<Sprite>("Image_Lang/" + m_SpriteName + "_ch");
                break;
            case SystemLanguage.Japanese:
                sprite = Resources.Load<Sprite>("Image_Lang/" + m_SpriteName + "_jp");
                break;
            default:
                sprite = Resources.Load<Sprite>("Image_Lang/" + m_SpriteName + "_en");
                break;
        }
        // Example: a sprite named btn_play on a Japanese system tries Image_Lang/btn_play_jp, then
        // Image_Lang/btn_play, and keeps the original if neither loads.
        if (sprite == null)
        {
            sprite = Resources.Load<Sprite>("Image_Lang/" + m_SpriteName);
        }
        if (sprite != null)
        { 
            m_Image.sprite = sprite;
        }
    }

    private void SetLocalizeSize()
    {
        m_Image.SetNativeSize();
    }

    /// <summary>
    /// Unlike SetSprite, Korean loads a resource here, and there is no unsuffixed fallback. A
    /// missing resource returns null.
    /// </summary>
    internal static Sprite LoadInto1()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                return Resources.Load<Sprite>("Image_Lang/Into_1");
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return Resources.Load<Sprite>("Image_Lang/Into_1_ch" );
            case SystemLanguage.Japanese:
                return Resources.Load<Sprite>("Image_Lang/Into_1_jp");
            default:
                return Resources.Load<Sprite>("Image_Lang/Into_1_en");
        }
    }
}
