/*
 * Counts down the result screen's display time and calls ResultUIManager.instance.Close when it
 * runs out. m_Number shows the remaining whole seconds, capped at the 9 sprite.
 */
using UnityEngine;

public class ResultCounter : MonoBehaviour
{
    public SpriteFont SF;
    private UnityEngine.UI.Image m_Number;
	private float m_time = -1;
	
	void Start()
	{
        // m_Number is assigned in Start, so SetTimer needs Start to have run first; ReSetTimer
        // checks m_Number for null.
        m_Number = GetComponent<UnityEngine.UI.Image>();
        m_Number.enabled = false;
	}
	
	void Update()
	{
		if(m_time >= 0)
		{
			m_time -= Time.deltaTime;
            if (m_time < 0)
            {
                ResultUIManager.instance.Close();
                m_time = -1;
                m_Number.enabled = false;
            }
            else
            {
                UpdateUI();
            }
		}
	}

	public void SetTimer(float time)
	{
		m_time = time;
        m_Number.enabled = true;
		
        UpdateUI();
	}

    public void ReSetTimer()
    {
        m_time = -1;

        if (m_Number != null)
            m_Number.enabled = false;
    }

    private void UpdateUI()
    {
        if (m_time >= 9)
        {
            m_Number.sprite = SF.m_SpriteDigit[9];
        }
        else
        {
            // The same rounding up as the ready counter: 8.2 seconds left shows 9, so
            // SF.m_SpriteDigit needs ten entries.
            m_Number.sprite = SF.m_SpriteDigit[(int)(m_time + 1)];
        }
    }
}
