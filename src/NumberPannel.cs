/*
 * Runs the per-turn countdown: SetTimer starts it, and Update decreases m_Time by the frame time,
 * redrawing the digits and playing a tick whenever the whole-second value changes. When the time
 * reaches zero, it stops the countdown sound, shows 0 and calls GameDealer.instance.TimeOver once.
 * The digits come from a texture strip shifted by tenths, and m_TimeBar fills in proportion to the
 * remaining time.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberPannel : MonoBehaviour
{
    GameObject m_Num1;
    GameObject m_Num2;
    GameObject m_Num15;
    public Image m_TimeBar;

    public Texture m_Texture1;
    public Texture m_Texture2;

    public static NumberPannel instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.FindObjectOfType<NumberPannel>();
            }
            return m_instance;
        }
    }

    static NumberPannel m_instance;
    private int m_value;

    public float m_Time = 0;
    private float m_MaxTime;
    private bool m_bTimerEnable = false;

    public void Awake()
    {
        m_Num1 = transform.FindChild("Num1").gameObject;
        m_Num2 = transform.FindChild("Num2").gameObject;
        m_Num15 = transform.FindChild("Num1.5").gameObject;
    }

    public void Start()
    {
    }

    public void Update()
    {
        // The value from before this frame's decrement is kept so a change of whole second can be
        // detected.
        float time = m_Time;

        if (m_bTimerEnable)
        {
            if (m_Time > 0)
            {
                m_Time -= Time.deltaTime;
                // This fires once per second: going from 7.02 to 6.98 redraws 6 and ticks because
                // 6.98 > 6, while going from 6.01 to 5.99 redraws 5 and plays the 5-second count
                // sound.
                if ((int)time != (int)m_Time)
                {
                    SetNumber((int)m_Time);

                    if (m_Time > 6)
                    {
                        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_COUNTER);
                    }
                    else
                    {
                        GameSoundManager.instance.Play(E_SOUND.SND_5SEC_COUNT);
                    }
                }
            }
            else
            {
                GameSoundManager.instance.Stop(E_SOUND.SND_5SEC_COUNT);
                // Disabling the countdown first means TimeOver runs only once per SetTimer.
                m_bTimerEnable = false;
                m_Time = 0;
                SetNumber((int)m_Time);
                GameDealer.instance.TimeOver();
            }
            // Reached only while the countdown is enabled, after SetTimer has set m_MaxTime, so
            // the division uses the started length.
            m_TimeBar.fillAmount = m_Time / m_MaxTime;
        }
    }

    public void SetNumber(int n)
    {
        // Each digit shifts the texture by a tenth; 23 gives ones 3 and tens 2, so the offsets are
        // 0.3 and 0.2. Only the last two digits show, so 123 displays as 23.
        int n1 = n % 10;
        int n2 = (n / 10) % 10;

        if (n2 > 0)
        {
            m_Num1.renderer.enabled = true;
            m_Num2.renderer.enabled = true;
            m_Num15.renderer.enabled = false;

            Vector2 vOffset = new Vector2(n1 * 0.1f, 0);
            m_Num1.renderer.material.SetTextureOffset("_MainTex", vOffset);
            vOffset = new Vector2(n2 * 0.1f, 0);
            m_Num2.renderer.material.SetTextureOffset("_MainTex", vOffset);
        }
        else
        {
            // A single digit uses the Num1.5 object, with m_Texture1 for 6–9 and m_Texture2 for
            // 0–5; for example, 7 uses m_Texture1 at offset 0.7.
            if (n1 > 5)
            {
                m_Num15.renderer.material.SetTexture("_MainTex", m_Texture1);
            }
            else
            {
                m_Num15.renderer.material.SetTexture("_MainTex", m_Texture2);
            }
            m_Num1.renderer.enabled = false;
            m_Num2.renderer.enabled = false;
            m_Num15.renderer.enabled = true;

            Vector2 vOffset = new Vector2(n1 * 0.1f, 0);
            m_Num15.renderer.material.SetTextureOffset("_MainTex", vOffset);
        }
    }

    public void SetTimer(float time)
    {
        GameSoundManager.instance.Stop(E_SOUND.SND_5SEC_COUNT);

        // In the tutorial the countdown never starts, so TimeOver is not triggered there.
        if (GD.g_GameType == E_GAME_TYPE.SINGLE_TUTORIAL)
            return;

        m_bTimerEnable = true;
        m_Time = time;
        // Setting both values to the same number starts the time bar full.
        m_MaxTime = time;
        SetNumber((int)m_Time);
    }

    public void StopTimer()
    {
        GameSoundManager.instance.Stop(E_SOUND.SND_5SEC_COUNT);
        // m_Time is left as it is, so the last digits stay on screen.
        m_bTimerEnable = false;
    }


    internal void Reset()
    {
        GameSoundManager.instance.Stop(E_SOUND.SND_5SEC_COUNT);
        m_bTimerEnable = false;
        m_Time = 0;
        m_MaxTime = 0;
        SetNumber(0);
    }
}
