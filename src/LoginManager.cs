/*
 * Runs the login screen. Awake caches the panel's child images, buttons and input field. Start
 * sets up localization and the info loaders. Each login path ends in StartGame, which shows the
 * splash, opens the socket and hides the buttons. Update then polls each frame until the loaders
 * and the socket login report ready, and fades the panel out before turning its canvas off.
 */
using System.Net.Sockets;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoginManager : MonoBehaviour
{
    static LoginManager m_instance = null;
    public static LoginManager instance
    {
        get
        {
            // The lookup runs again whenever the cached reference tests false, which includes a
            // destroyed object under Unity's bool operator.
            if (!m_instance)
            {
                m_instance = GameObject.FindObjectOfType(typeof(LoginManager)) as LoginManager;
            }
            return m_instance;
        }
    }

    public bool bStart = false;
    float fadeTime;
    Image ImageBG;
    Image ImageLogo;
    GameObject ButtonFacebook;
    GameObject ButtonGoogle;
    GameObject ButtonGuest;
    internal InputField BotInput;

    void Awake()
    {
        // The canvas is forced on here so the login panel is visible even if it was saved
        // disabled; Update is what turns it off.
        GetComponent<Canvas>().enabled = true;
        ImageBG = transform.FindChild("Panel").GetComponent<Image>();
        ImageLogo = transform.FindChild("Panel").FindChild("Image_Logo").GetComponent<Image>();
        ButtonFacebook = transform.FindChild("Panel").FindChild("facebook").gameObject;
        ButtonGoogle = transform.FindChild("Panel").FindChild("Google").gameObject;
        ButtonGuest = transform.FindChild("Panel").FindChild("Guest").gameObject;
        BotInput = transform.FindChild("Panel").FindChild("InputField").GetComponent<InputField>();
    }

    // Use this for initialization
	void Start () {

        MyLocalize.Init();

        StateManager.instance.SetMainState(false);
        ServerInfoLoader.instance.Init();
        StageInfoLoader.instance.Init();
        AIInfoLoader.instance.Init();
        RankingInfoLoader.instance.Init();
        BannerUIManager.instance.Init();
	}

    public void OnClickFacebook()
    {
        FaceBookManager.instance.FBLogin();
    }

    public void GameStartWithSoomla()
    {
        StartGame();
    }

    public void OnClickGooglePlus()
    {
        FaceBookManager.instance.GoogleLogin();

    }

    public void OnClickGuest()
    {
        // The login type is set before StartGame so it is in place when the socket connection
        // starts.
        GD.g_eLoginType = E_LOGIN_TYPE.GUEST;
        StartGame();

    }

    public void GameStart()
    {
        GD.g_eLoginType = E_LOGIN_TYPE.GUEST;
        StartGame();
    }

	// Update is called once per frame
	public void Update () {

        // fadeTime counts down from 1 and is used directly as alpha, so 0.25 s after the fade
        // starts both images sit at alpha 0.75.
        if (fadeTime > 0.0f)
        {
            fadeTime -= Time.deltaTime;
            if(fadeTime > 0.0f)
            {
                Color c = ImageBG.color;
                c.a = fadeTime;
                ImageBG.color = c;
                ImageLogo.color = c;
            }
            else
            {
                // Once the countdown passes zero the canvas is switched off rather than left fully
                // transparent.
                GetComponent<Canvas>().enabled = false;
            }
        }

        if (bStart)
        {
            // Polled every frame, because the loaders and the socket only expose ready flags and
            // raise no event.
            if( ServerInfoLoader.m_bInited &&
                StageInfoLoader.m_bInited &&
                AIInfoLoader.m_bInited &&
                SocketManager.m_LoginOk == true
                )
            {
                // Clearing bStart first means the splash is hidden and the fade started only once.
                bStart = false;
                SplashLoading.instance.Hide();

                fadeTime = 1.0f;
            }
        }

    }

    private void StartGame()
    {
        SplashLoading.instance.Show();
        bStart = true;
        SocketManager.SoketStart();

        // The buttons are hidden so a second login cannot start while one is already pending.
        ButtonFacebook.SetActive(false);
        ButtonGoogle.SetActive(false);
        ButtonGuest.SetActive(false);

    }
}
