/*
 * Shows a loading canvas while any named wait is pending and hides it when the last one is
 * removed. Update times how long the canvas stays visible and, after 10 seconds, raises the
 * network-error exit through MessageBoxManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingCircleManager : MonoBehaviour
{
    private static LoadingCircleManager m_instance;
    private List<string> m_Waiting;
    private Canvas m_Canvas;
    public int count;
    private float waitTime;
    public static LoadingCircleManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(LoadingCircleManager)) as LoadingCircleManager;
            }
            return m_instance;
        }
    }

    public void Awake()
    {
        m_Waiting = new List<string>();
        m_Canvas = transform.GetComponent<Canvas>();
        m_Canvas.enabled = false;
    }


    // Update is called once per frame
    void Update()
    {
        if ( m_Canvas.enabled )
        {
            // The timer resets whenever the canvas is hidden, so the 10 s limit applies to one
            // continuous visible stretch.
            waitTime += Time.deltaTime;
            if (waitTime > 10.0f)
            {
                MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
                // Hiding here leaves m_Waiting untouched, so the next AddWait shows the canvas
                // again.
                m_Canvas.enabled = false;
                waitTime = 0;
            }
        }
        else
        {
            waitTime = 0;
        }
    }

    public void AddWait(string str)
    {
        // Duplicate names are kept and Remove drops only one occurrence, so each AddWait needs its
        // own matching RemoveWait.
        m_Waiting.Add(str);
        m_Canvas.enabled = true;
        count = m_Waiting.Count;
    }

    public void RemoveWait(string str)
    {
       m_Waiting.Remove(str);

       if (m_Waiting.Count == 0)
       {
           m_Canvas.enabled = false;
       }
       count = m_Waiting.Count;
    }
}
