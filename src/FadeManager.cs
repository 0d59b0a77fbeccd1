using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen image to opaque over fadeTime, then sends FadeCallback to the sender. It
/// then fades back to clear over the same time and disables the canvas.
/// </summary>
public class FadeManager : MonoBehaviour
{
    /**************************************************************************
    * CONSTANT
    **************************************************************************/
    private const string TAG = "FadeManager";

    /**************************************************************************
	 * member
	**************************************************************************/

    /**
        * @brief  static객체, Singleton으로 초기화해서 사용하는 방법이나 다른객체에서 접근하는 경우가 생겨서 static으로 설정하였음
    */
    static FadeManager m_instance;
    public static FadeManager instance
    {
        get
        {

            if (!m_instance)
            {
                m_instance = (FadeManager)FindObjectOfType(typeof(FadeManager));
            }

            return m_instance;
        }
    }

    /**
        * @brief  변수
    */
    private Canvas m_canvas;
    private MonoBehaviour m_sender;

    // 피드 인,아웃
    bool bFadeOut = false;
    /// <summary>
    /// If both flags are set, the fade-out runs first because of the else-if in Update.
    /// </summary>
    bool bFadeIn = false;

    // 피드 시간
    float fadeTime = 0;

    float time = 0;

    Image Image_Fade;

    /**************************************************************************
	 * public functions
	**************************************************************************/
    private void Awake()
    {
        Image_Fade = transform.FindChild("Panel_Fade").GetComponent<Image>();
        m_canvas = GetComponent<Canvas>();
    }

    void Update()
    {
        // 페이드 OUT 진행 중이면
        if (bFadeOut == true)
        {
            time += Time.deltaTime;

            Color color = Image_Fade.color;

            // 정해진 시간만큼 페이드 아웃 했으면
            if (time > fadeTime)
            {
                // 필요한 색상을 딱 정확하게 넣어주기 위함
                color.a = 1.0f;
                // OUT은 끝났으니.. 용량 줄여보자~!
                bFadeOut = false;
                // The sender is reached by name through SendMessage, so it needs a FadeCallback
                // method.
                time = 0;

                // 다 되었으면 알려준다.
                m_sender.SendMessage("FadeCallback");

                // 페이드 아웃이 다 되었으니 자동으로 인시키자
                SetFadeIn();
            }
            else
            {
                // Example: with fadeTime 0.5 and time 0.25, alpha is 0.5.
                color.a = time / fadeTime;
            }

            Image_Fade.color = color;
        }
        // 페이드 IN 진행 중이면
        else if (bFadeIn == true)
        {
            time += Time.deltaTime;
            Color color = Image_Fade.color;

            // 정해진 시간만큼 페이드 인 했으면
            if (time > fadeTime)
            {
                // IN은 끝났으니.. 용량 줄여보자~!
                color.a = 0.0f;
                bFadeIn = false;
                time = 0;
                // fadeTime is cleared only once the fade-in finishes, because the fade-in reuses
                // the fade-out duration.
                fadeTime = 0;
                m_canvas.enabled = false;
            }
            else
            {
                // Example: with fadeTime 0.5 and time 0.1, alpha is 0.8.
                color.a = (fadeTime - time) / fadeTime;
            }

            Image_Fade.color = color;
        }
    }

    void SetFadeOut()
    {
        bFadeOut = true;
        time = 0;
    }

    void SetFadeIn()
    {
        bFadeIn = true;
        time = 0;
    }

    internal void setFade(float time, MonoBehaviour sender)
    {
        // The canvas is enabled only for the length of a fade and is disabled again when the
        // fade-in ends.
        m_canvas.enabled = true;
        m_sender = sender;
        // With a time of 0, the first frame already passes fadeTime, so no division by zero
        // happens.
        fadeTime = time;
        SetFadeOut();
    }
}
