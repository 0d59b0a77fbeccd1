/*
 * Holds sprites set in the Inspector: a ten-slot digit array plus comma and sign sprites.
 */
using UnityEngine;

public class SpriteFont : MonoBehaviour {
    public Sprite m_SpriteComma;
    public Sprite m_SpritePlus;
    public Sprite m_SpriteMinus;
    public Sprite[] m_SpriteDigit = new Sprite[10];
}
