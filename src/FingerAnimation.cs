/*
 * Animates a tap hint by swapping two sprite pairs while enabled, and shows or hides the hint by
 * toggling the parent Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class FingerAnimation : MonoBehaviour {

    
    public Sprite finger1;
    public Sprite finger2;
    public Sprite twinkle1;
    public Sprite twinkle2;
    Image ImageFinger;
    Image ImageTwinkle;
    Canvas m_Canvas;
    internal bool m_bEnable;
	// Use this for initialization
	void Awake ()
    {
        ImageFinger = transform.FindChild("ImageFinger").GetComponent<Image>();
        ImageTwinkle = transform.FindChild("ImageTwinkle").GetComponent<Image>();
        m_Canvas = transform.parent.GetComponent<Canvas>();	
	}
	
	// Update is called once per frame
	void Update () {
        if (m_bEnable )
        {
            // Flips every half second. At 1.3 s, 2.6 truncates to 2 and gives 0, so the first pair
            // shows; at 1.6 s, 3.2 gives 3 and then 1, so the second pair shows.
            int n = ((int)(Time.time * 2)) % 2;
            if(n ==0)
            {
                ImageFinger.sprite = finger1;
                ImageTwinkle.sprite = twinkle1;
            }
            else
            {
                ImageFinger.sprite = finger2;
                ImageTwinkle.sprite = twinkle2;
            }

        }
	}

    /// <summary>
    /// Needs Awake to have run first, because m_Canvas is assigned there.
    /// </summary>
    public void SetEnable(bool b)
    {
        m_bEnable = b;
        m_Canvas.enabled = b;
    }
}
