/*
 * Animates a loading indicator. Show turns on the base image and starts a timer, Update cycles
 * three dots while the indicator is shown, and Hide turns everything off. If Hide is not called
 * within ten seconds of Show, the game exits with a network error.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashLoading : MonoBehaviour {
    static SplashLoading m_instance;
    static public SplashLoading instance{
        get {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(SplashLoading)) as SplashLoading;
            }
            return m_instance;
        }
    }
    Image Image_Loading;
    Image Image_Point1, Image_Point2, Image_Point3;

	void Awake () {
		Image_Loading = GetComponent<Image>();
        Image_Point1 = transform.FindChild("Image_Point1").GetComponent<Image>();
        Image_Point2 = transform.FindChild("Image_Point2").GetComponent<Image>();
        Image_Point3 = transform.FindChild("Image_Point3").GetComponent<Image>();
	}

    /// <summary>
    /// Drives the animation and the timeout in Update; it is cleared by Hide or by the timeout.
    /// </summary>
    bool m_bShow;

    internal void Show()
    {
        m_bShow = true;
        // Restarting the timer on each Show gives every showing its own ten seconds.
        waitTime = 0.0f;
        Image_Loading.enabled = true;
    }

    internal void Hide()
    {
        m_bShow = false;
        Image_Loading.enabled = false;
        Image_Point1.enabled = Image_Point2.enabled = Image_Point3.enabled = false;
    }

    float waitTime;

    void Update()
    {
        if (m_bShow)
        {
            // Four steps per second from game time: at 2.6 s, 2.6 * 4 = 10.4, which truncates to
            // 10, and 10 % 4 = 2 lights the first two dots.
            int dots = (int)(Time.time * 4.0f) % 4;
            switch (dots)
            {
                case 0:
                    Image_Point1.enabled = false;
                    Image_Point2.enabled = false;
                    Image_Point3.enabled = false;
                    break;
                case 1:
                    Image_Point1.enabled = true;
                    Image_Point2.enabled = false;
                    Image_Point3.enabled = false;
                    break;
                case 2:
                    Image_Point1.enabled = true;
                    Image_Point2.enabled = true;
                    Image_Point3.enabled = false;
                    break;
                case 3:
                    Image_Point1.enabled = true;
                    Image_Point2.enabled = true;
                    Image_Point3.enabled = true;
                    break;
            }
            waitTime += Time.deltaTime;
            // Cleared so that ExitGame is requested once rather than on every later frame.
            if(waitTime > 10.0f)
            {
                MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
                m_bShow = false;
            }
        }
    }
}
