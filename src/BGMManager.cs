/*
 * Plays background music on this object's AudioSource, switching among the menu, game and OnePai
 * clips only while SettingData.BGM is true; callers reach it through a lazily found static
 * instance.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    static BGMManager m_instance;
    public static BGMManager instance
    {
        get
        {
            
            // Searches the scene only while the cached reference is missing or destroyed; with no
            // BGMManager present it returns null.
            if (!m_instance)
            {
                m_instance = (BGMManager)FindObjectOfType(typeof(BGMManager));
            }

            return m_instance;
        }
    }

    AudioSource bgm;

    public AudioClip MenuBGM;
    public AudioClip GameBGM;
    public AudioClip OnePaiBGM;

    public void Awake()
    {
        bgm = GetComponent<AudioSource>();
    }

    // Use this for initialization
    public void Start () 
	{
        if (SettingData.BGM)
            SetMenuBGM();
    }

    public void SetOnePai()
    {
        if (SettingData.BGM == false)
            return;

        // Skips reassigning the current clip so repeated calls don't restart it; SetMenuBGM has no
        // such check.
        if (bgm.clip != OnePaiBGM)
        {
            bgm.clip = OnePaiBGM;
            bgm.Play();
        }
    }

    public void SetGameBGM()
    {
        if (SettingData.BGM == false)
            return;

        if (bgm.clip != GameBGM)
        {
            bgm.clip = GameBGM;
            bgm.Play();
        }
    }

    public void SetMenuBGM()
    {
        if (SettingData.BGM == false)
            return;

        bgm.clip = MenuBGM;
        bgm.Play();
    }

    internal void SetBGM(bool b)
    {
        if (b)
        {
            if (!bgm.isPlaying)
                bgm.Play();
        }
        else
        {
            if (bgm.isPlaying)
                bgm.Stop();
        }
    }
}
