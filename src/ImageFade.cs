/*
 * Fades this object's Image from transparent to opaque white over the duration given to FadeIn,
 * replacing any tint, with one step per frame in Update.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImageFade : MonoBehaviour {

    float m_Time;
    float m_MaxTime;
    Color m_color;

    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update ()
    {
        if (m_Time > 0)
        {
            m_Time -= Time.deltaTime;
            if (m_Time < 0)
            {
                m_Time = 0;
            }
            // Alpha is the elapsed fraction. After FadeIn(2) and 0.5 s, 1.5 s remain, so alpha is
            // 1 - 0.75 = 0.25; the clamp above makes the final frame exactly 1.
            float a = 1 - (m_Time / m_MaxTime);
            transform.GetComponent<Image>().color = new Color(1, 1, 1, a);
        }
        
    }

    public void FadeIn( float time )
    {
        m_Time = time;
        m_MaxTime = time;
        transform.GetComponent<Image>().color = new Color(1, 1, 1,  0);
    }

}
