/*
 * Picks the normal and pressed sprites by system language, once in Awake. Languages other than
 * Korean, Japanese and English fall back to the English sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLanguage : MonoBehaviour {
    public Sprite m_SpriteKr;
    public Sprite m_SpriteEn;
    public Sprite m_SpriteJp;

    public Sprite m_PressedSpriteKr;
    public Sprite m_PressedSpriteEn;
    public Sprite m_PressedSpriteJp;
    public void Awake()
    {
        GetComponent<Image>().sprite = GetSprite();
        Button button = GetComponent<Button>();
        // An Image without a Button only gets the normal sprite.
        if (button == null)
        {
            return;
        }
        SpriteState spriteState;
        // A fresh SpriteState replaces the button's whole state, so only the pressed sprite is set
        // and the highlighted and disabled sprites are left empty.
        spriteState = new SpriteState();
        spriteState.pressedSprite = GetPressedSprite();
        button.spriteState = spriteState;
    }

    Sprite GetSprite()
    {

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean : return m_SpriteKr;
            case SystemLanguage.Japanese: return m_SpriteJp;
            case SystemLanguage.English: return m_SpriteEn;
            default: return m_SpriteEn;
        }
    }
    
    Sprite GetPressedSprite()
    {

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean: return m_PressedSpriteKr;
            case SystemLanguage.Japanese: return m_PressedSpriteJp;
            case SystemLanguage.English: return m_PressedSpriteEn;
            default: return m_PressedSpriteEn;
        }
    }
}
