/*
 * Sets a sprite by index. If an ImageLangSelecter is on the same object it handles the index, so
 * localized sprites take priority over m_Sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSelecter : MonoBehaviour
{

    public Sprite[] m_Sprites;

    public void SetImageIndex(int n)
    {
        ImageLangSelecter sel = GetComponent<ImageLangSelecter>();
        if (sel != null)
        {
            sel.SetImageIndex(n);
        }
        else
        {
            // An out-of-range index leaves the sprite unchanged.
            if (n < m_Sprites.Length)
            {
                gameObject.GetComponent<Image>().sprite = m_Sprites[n];
            }
        }
    }
}
