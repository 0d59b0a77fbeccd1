/*
 * Counts down from the seconds given to SetTimer, showing one digit sprite and playing a counter
 * sound each time a whole second passes, then hides itself at zero. An m_time of -1 means idle.
 */
using UnityEngine;

public class ReadyCounter : MonoBehaviour
{
    public SpriteFont SF;
    private UnityEngine.UI.Image m_Number;
    private float m_time = -1;

    void Awake()
    {
        m_Number = GetComponent<UnityEngine.UI.Image>();
        m_Number.enabled = false;
    }

    void Update()
    {
        float per = m_time;

        if (m_time >= 0)
        {
            m_time -= Time.deltaTime;
            if (m_time < 0)
            {
                Close();
                m_time = -1;
            }
            else
            {
                // Comparing the truncated values before and after the tick detects a crossed
                // second: going from 2.98 to 2.01 plays nothing, while going from 2.01 to 1.97
                // plays the sound.
                if ((int)per != (int)m_time)
                {
                    GameSoundManager.instance.PlayOneShot(E_SOUND.SND_COUNTER);
                }
                UpdateUI();
            }
        }
    }

    public void SetTimer(int time)
    {
        m_time = time;
        m_Number.enabled = true;

        UpdateUI();
    }

    private void UpdateUI()
    {
        if (m_time >= 5)
        {
            m_Number.sprite = SF.m_SpriteDigit[5];
        }
        else
        {
            // The digit is (int)(m_time + 1), so 2.3 seconds left shows 3 and 0.4 shows 1;
            // SF.m_SpriteDigit needs at least six entries.
            m_Number.sprite = SF.m_SpriteDigit[(int)(m_time + 1)];
        }
    }

    internal void Close()
    {
        m_Number.enabled = false;
        m_time = -1;
    }

    internal void Reset()
    {
        Close();
    }
}
