/*
 * Runs the settings popup, which has three option pages: sound and vibration, tile guide and
 * camera type, and account actions. The chosen values live in the static SettingData fields and in
 * PlayerPrefs. Awake loads saved values into SettingData before resolving the UI. OpenSetting
 * hides logout for guest logins, fills the version text and shows page one. SetOption raises one
 * page, disables its tab button and sets that page's toggles from SettingData; the toggle
 * callbacks write new values back to SettingData and PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shared settings read by other code; these defaults hold only until LoadSettingData runs.
/// CameraType is meant to be 1, 2 or 3.
/// </summary>
public class SettingData
{
    public static bool BGM = true;
    public static bool SE = true;
    public static bool Vib = true;
    public static bool TileGuide = true;
    public static int CameraType = 1;
}

public class SettingUIManager : MonoBehaviour {

    /// <summary>
    /// Cached scene instance, filled lazily by the getter with the same re-search behaviour as
    /// RankingUIManager.
    /// </summary>
    private static SettingUIManager m_instance = null;

    public static SettingUIManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(SettingUIManager)) as SettingUIManager;
            }

            return m_instance;
        }
    }

    Button Button_Option1;
    Button Button_Option2;
    Button Button_Option3;
    Button Button_SendMail;
    Button Button_LogOut;
    Button Button_ExitGame;
    Button Button_Close;

    GameObject Option1;
    GameObject Option2;
    GameObject Option3;

    Toggle Toggle_BGMOn;
    Toggle Toggle_BGMOff;
    Toggle Toggle_SEOn;
    Toggle Toggle_SEOff;
    Toggle Toggle_VibOn;
    Toggle Toggle_VibOff;
    Toggle Toggle_TileGuideOn;
    Toggle Toggle_TileGuideOff;
    Toggle Toggle_CameraType1;
    Toggle Toggle_CameraType2;
    Toggle Toggle_CameraType3;
    
    Text Text_Ver;
    Text Text_Update;

	// Use this for initialization
	void Awake ()
    {
        // Runs first, so SettingData holds the saved values by the end of Awake rather than the
        // class defaults.
        LoadSettingData();

        // Reused to hold the current parent node so each group of lookups starts from it.
        Transform tf;

        tf = transform.FindChild("Panel_Setting").FindChild("Panel_Box").FindChild("Panel_Center").FindChild("Panel_Button");
        Button_Option1 = tf.FindChild("Button_Option1").GetComponent<Button>();
        Button_Option2 = tf.FindChild("Button_Option2").GetComponent<Button>();
        Button_Option3 = tf.FindChild("Button_Option3").GetComponent<Button>();

        tf = transform.FindChild("Panel_Setting").FindChild("Panel_Box").FindChild("Panel_Center").FindChild("Panel_Main").FindChild("Panel_Option3").FindChild("Panel_Button");
        Button_SendMail = tf.FindChild("Button_SendMail").GetComponent<Button>();
        Button_LogOut = tf.FindChild("Button_Logout").GetComponent<Button>();
        Button_ExitGame = tf.FindChild("Button_ExitGame").GetComponent<Button>();

        Button_Close = transform.FindChild("Panel_Setting").FindChild("Panel_Box").FindChild("Button_Close").GetComponent<Button>();

        tf = transform.FindChild("Panel_Setting").FindChild("Panel_Box").FindChild("Panel_Center").FindChild("Panel_Main");
        Option1 = tf.FindChild("Panel_Option1").gameObject;
        Option2 = tf.FindChild("Panel_Option2").gameObject;
        Option3 = tf.FindChild("Panel_Option3").gameObject;

        tf = Option1.transform.FindChild("Panel_BGM").transform.FindChild("Panel_Box");
        Toggle_BGMOn = tf.FindChild("Toggle_On").GetComponent<Toggle>();
        Toggle_BGMOff = tf.FindChild("Toggle_Off").GetComponent<Toggle>();

        tf = Option1.transform.FindChild("Panel_SE").transform.FindChild("Panel_Box");
        Toggle_SEOn = tf.FindChild("Toggle_On").GetComponent<Toggle>();
        Toggle_SEOff = tf.FindChild("Toggle_Off").GetComponent<Toggle>();

        tf = Option1.transform.FindChild("Panel_Vibration").transform.FindChild("Panel_Box");
        Toggle_VibOn = tf.FindChild("Toggle_On").GetComponent<Toggle>();
        Toggle_VibOff = tf.FindChild("Toggle_Off").GetComponent<Toggle>();

        tf = Option2.transform.FindChild("Panel_Top").transform.FindChild("Panel_Box");
        Toggle_TileGuideOn = tf.FindChild("Toggle_On").GetComponent<Toggle>();
        Toggle_TileGuideOff = tf.FindChild("Toggle_Off").GetComponent<Toggle>();

        tf = Option2.transform.FindChild("Panel_Bottom").transform.FindChild("Panel_Box");
        Toggle_CameraType1 = tf.FindChild("Toggle_Type1").GetComponent<Toggle>();
        Toggle_CameraType2 = tf.FindChild("Toggle_Type2").GetComponent<Toggle>();
        Toggle_CameraType3 = tf.FindChild("Toggle_Type3").GetComponent<Toggle>();

        Text_Ver = Option3.transform.FindChild("Panel_Info").FindChild("Text_ver").GetComponent<Text>();
        Text_Update = Option3.transform.FindChild("Panel_Info").FindChild("Text_Update").GetComponent<Text>();

    }

    void SetVersion()
    {
        Text_Ver.text = MyLocalize.Get("버전정보") + GD.AppVersion;
        Text_Update.text = MyLocalize.Get("업데이트");
    }

    /// <summary>
    /// A missing key reads as 1, so settings default to on and camera type 1; any stored value
    /// other than 1 reads as off for the on/off keys.
    /// </summary>
    void LoadSettingData()
    {
        SettingData.BGM = PlayerPrefs.GetInt("BGM", 1) == 1;
        SettingData.SE = PlayerPrefs.GetInt("SE", 1) == 1;
        SettingData.Vib = PlayerPrefs.GetInt("Vib", 1) == 1;
        SettingData.TileGuide = PlayerPrefs.GetInt("TileGuide", 1) == 1;
        SettingData.CameraType = PlayerPrefs.GetInt("CameraType", 1);
    }

    internal void OpenSetting()
    {
        // Guests get no logout button; other login types get it back each time the popup opens.
        if (GD.g_eLoginType == E_LOGIN_TYPE.GUEST)
            Button_LogOut.gameObject.SetActive(false);
        else
            Button_LogOut.gameObject.SetActive(true);

        SetVersion();
        SetOption(1);
    }

    /// <summary>
    /// Re-enables all three tab buttons, then disables only the chosen one; a value other than 1, 2
    /// or 3 leaves all enabled and moves no page.
    /// </summary>
    public void SetOption(int n)
    {
        Button_Option1.GetComponent<MyButton>().SetEnable(true);
        Button_Option2.GetComponent<MyButton>().SetEnable(true);
        Button_Option3.GetComponent<MyButton>().SetEnable(true);

        switch (n)
        {
            case 1:
                // SetAsLastSibling puts the page last among its siblings, so it draws over the
                // other pages.
                Option1.transform.SetAsLastSibling();
                Button_Option1.GetComponent<MyButton>().SetEnable(false);

                // For each pair only the toggle that matches the stored value is set on; its
                // partner is never set here.
                if (SettingData.BGM)
                    Toggle_BGMOn.isOn = true;
                else
                    Toggle_BGMOff.isOn = true;

                if (SettingData.SE)
                    Toggle_SEOn.isOn = true;
                else
                    Toggle_SEOff.isOn = true;

                if (SettingData.Vib)
                    Toggle_VibOn.isOn = true;
                else
                    Toggle_VibOff.isOn = true;
                break;

            case 2:
                Option2.transform.SetAsLastSibling();
                Button_Option2.GetComponent<MyButton>().SetEnable(false);

                if (SettingData.TileGuide)
                    Toggle_TileGuideOn.isOn = true;
                else
                    Toggle_TileGuideOff.isOn = true;

                // Any stored camera type other than 1 or 2 is shown as type 3.
                if (SettingData.CameraType == 1)
                    Toggle_CameraType1.isOn = true;
                else if (SettingData.CameraType == 2)
                    Toggle_CameraType2.isOn = true;
                else
                    Toggle_CameraType3.isOn = true;
                break;

            case 3:
                Option3.transform.SetAsLastSibling();
                Button_Option3.GetComponent<MyButton>().SetEnable(false);
                break;
        }
    }
    #region Button CallBack Option1
    public void OnToggleBGM() { SetBGM(Toggle_BGMOn.isOn); }
    public void OnToggleSE() { SetSE(Toggle_SEOn.isOn); }
    public void OnToggleVib() { SetVib(Toggle_VibOn.isOn); }
    #endregion
    #region Button CallBack Option2
    public void OnToggleTileGuide() { SetTileGuide(Toggle_TileGuideOn.isOn); }

    /// <summary>
    /// The first toggle found on decides the type; if none is on, the stored value stays unchanged.
    /// </summary>
    public void OnToggleCameraType()
    {
        if (Toggle_CameraType1.isOn)
            SetCameraType(1);
        else if (Toggle_CameraType2.isOn)
            SetCameraType(2);
        else if (Toggle_CameraType3.isOn)
            SetCameraType(3);
    }
    #endregion
    #region Button CallBack Option1,2,3
    public void OnButtonOption1() { SetOption(1); }
    public void OnButtonOption2() { SetOption(2); }
    public void OnButtonOption3() { SetOption(3); }
    #endregion
    #region Button CallBack Option3
    public void OnButtonSendMail()
    {
        MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("미구현 기능입니다.")));
    }
    /// <summary>
    /// Only Facebook and Google logins open the confirmation; any other login type does nothing
    /// here.
    /// </summary>
    public void OnButtonLogOut()
    {
        if ((GD.g_eLoginType == E_LOGIN_TYPE.FACEBOOK) || (GD.g_eLoginType == E_LOGIN_TYPE.GOOGLE))
        {
            StartCoroutine(LogOutPopup());
        }
    }

    /// <summary>
    /// Shows a YES/NO box and logs out through FaceBookManager only when YES is returned.
    /// </summary>
    internal IEnumerator LogOutPopup()
    {
        BoxMessage msg = new BoxMessage(MyLocalize.Get("로그아웃?"), BoxMessage.E_MSG_TYPE.YES_NO);
        // Waits until the message box coroutine finishes, so m_eReturn holds the user's answer
        // before it is checked.
        yield return StartCoroutine(MessageBoxManager.instance.AddMessageCoroutine(msg));

        if (msg.m_eReturn == BoxMessage.E_MSG_RETRUN.YES)
        {
            FaceBookManager.instance.Logout();
        }
    }
    public void OnButtonExitGame()
    {
        StartCoroutine(StateManager.instance.ExitPopup());
    }
    public void OnButtonClose() { StateManager.instance.CloseSetting(); }
    #endregion

    #region Setting Control
    /// <summary>
    /// BGM is the only setting applied at once, through BGMManager; the others are only stored for
    /// other code to read.
    /// </summary>
    void SetBGM(bool b)
    {
        SettingData.BGM = b;

        // Saved as 1 or 0, matching how LoadSettingData reads it back.
        PlayerPrefs.SetInt("BGM", b == true ? 1 : 0);
        BGMManager.instance.SetBGM(b);
    }

    void SetSE(bool b)
    {
        SettingData.SE = b;

        PlayerPrefs.SetInt("SE", b == true ? 1 : 0);
    }

    void SetVib(bool b)
    {
        SettingData.Vib = b;

        PlayerPrefs.SetInt("Vib", b == true ? 1 : 0);
    }

    void SetTileGuide(bool b)
    {
        SettingData.TileGuide = b;

        PlayerPrefs.SetInt("TileGuide", b == true ? 1 : 0);
    }

    /// <summary>
    /// Stores whatever number it gets with no range check; OnToggleCameraType only passes 1, 2 or
    /// 3.
    /// </summary>
    void SetCameraType(int n)
    {
        SettingData.CameraType = n;

        PlayerPrefs.SetInt("CameraType", n);
    }
    #endregion
}
