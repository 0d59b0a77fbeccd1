/*
 * Shows the player's profile bar, with nickname, sex icon, experience bar and text, level, gold,
 * cash and portrait, and decides which of the back and settings buttons is drawn. Init caches
 * every component in Awake and Start runs the first UpdateUI, while JoinManager.RecvOK calls it
 * again after a member update. The portrait comes from Resources through SetPhotoImage, and
 * LoadPhoto can instead download one, falling back to SetPhotoImage on error.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TopUIManaer : MonoBehaviour
{
	private Image		Image_BG;
	private Image		Image_Photo;
	private Text		Text_NickName;
	private ImageSelecter	IS_SEX;
	private Image		Image_FillExp;
	private Text 		Text_Exp;
	private ImageFont	Image_Level;
	private ImageFont 	IF_Gold;
	private ImageFont 	IF_Cash;
	private Image		Button_Back;
	private Image		Button_Setting;	
	
	private static TopUIManaer m_instance = null;
	public static TopUIManaer instance {
		get {
			if(m_instance == null) {
				m_instance = FindObjectOfType<TopUIManaer>();
			}
			return m_instance;
		}
	}

	private string TAG = "TopUIManaer";
	
	void Awake()
	{
		Init();
	}
	
	void Start()
	{
		UpdateUI();
	}
	
	void Init()
	{
		Image_BG	= transform.FindChild("Panel_Profile").FindChild("Image_BG").GetComponent<Image>();
		Image_Photo	= transform.FindChild("Panel_Profile").FindChild("Image_BG").FindChild("Image_Photo").GetComponent<Image>();
		Text_NickName = transform.FindChild("Panel_Profile").FindChild("Text_NickName").GetComponent<Text>();
		IS_SEX = transform.FindChild("Panel_Profile").FindChild("Image_Sex").GetComponent<ImageSelecter>();
		Image_FillExp = transform.FindChild("Panel_Exp").transform.FindChild("Fill").GetComponent<Image>();
		Text_Exp = transform.FindChild("Panel_Exp").FindChild("Text_Exp").GetComponent<Text>();
		Image_Level = transform.FindChild("Panel_Exp").FindChild("Panel_Level").GetComponent<ImageFont>();
		IF_Gold = transform.FindChild("Panel_Money").GetComponent<ImageFont>();
		IF_Cash = transform.FindChild("Panel_Dia").GetComponent<ImageFont>();
		Button_Back = transform.FindChild("Panel_Button").FindChild("Button_Back").GetComponent<Image>();
		Button_Setting = transform.FindChild("Panel_Button").FindChild("Button_Setting").GetComponent<Image>();
	}

	private void SetPhotoImage()
	{
		// A null image name leaves the portrait and background as they are, and an empty name
		// picks the default sprite for the player's sex and the first background.
		if(LoginInfo.sCharImg == null) {
			return;
		}

		if(LoginInfo.sCharImg.Equals(string.Empty) == true) {
			Image_Photo.sprite = GD.DefaultCaracterSprite(LoginInfo.nSex == 1);
			Image_BG.sprite = Resources.Load<Sprite>("Image/CharacterUI/CharaterBG_01");
		} else {
			string spName = LoginInfo.sCharImg;
			// Takes the second sprite of the loaded sheet, so the sheet must hold at least two.
			// The background number is nItemClass appended to CharaterBG_0, so class 3 loads
			// CharaterBG_03.
			Image_Photo.sprite = Resources.LoadAll<Sprite>("Image/Character/" + spName)[1];		// 투명 head empty
			Image_BG.sprite = Resources.Load<Sprite>("Image/CharacterUI/CharaterBG_0" + LoginInfo.nItemClass);
		}
	}

	IEnumerator LoadPhoto()
	{
		WWW www = new WWW(GD.g_PhotoUrl);
		yield return www; 
		if(www.error == null) {
			GD.g_PhotoTexture = www.texture;
			// The sprite covers the whole downloaded texture, with its pivot at the bottom-left
			// corner.
			Image_Photo.sprite = Sprite.Create(GD.g_PhotoTexture, new Rect(0, 0, GD.g_PhotoTexture.width, GD.g_PhotoTexture.height), new Vector2());
		} else {
			GD.LOG(TAG, www.error);
			SetPhotoImage();
		}
	}

	public void UpdateUI(E_VIEW_STATE ViewState)
	{
		// Only the Image components are toggled: the lobby draws the settings button and hides
		// back, and every other state does the reverse.
		switch (ViewState) {
		case E_VIEW_STATE.LOBBY:
			Button_Back.enabled = false;
			Button_Setting.enabled = true;			
			break;
		default:
			Button_Back.enabled = true;
			Button_Setting.enabled = false;
			break;
		}
	}

	/// <summary> 유저정보 변경 </summary>
	public	void UpdateUI()
	{
		Text_NickName.text = LoginInfo.sNick;
		// Sex code 1 shows icon 1 and code 2 shows icon 0; any other code keeps the previous icon.
		if (LoginInfo.nSex == 1) {
			IS_SEX.SetImageIndex(1);
		}
		else if (LoginInfo.nSex == 2) {
			IS_SEX.SetImageIndex(0);
		}

		try {
			// Fill is the experience ratio, so 30 of 120 gives 0.25. A zero maximum shows a full
			// bar and the text "30/MAX".
			if(LoginInfo.nExpMax != 0) {
				Image_FillExp.fillAmount = LoginInfo.nExpPoint / (float)LoginInfo.nExpMax;
			} else {
				Image_FillExp.fillAmount = 1.0f;
			}
		} catch (System.Exception e) {
			GD.LOG(TAG, e.ToString());
			Image_FillExp.fillAmount = 0.0f;
		}
		Text_Exp.text = LoginInfo.nExpPoint + "/" + (LoginInfo.nExpMax != 0 ? LoginInfo.nExpMax.ToString() : "MAX");
		IF_Gold.SetValue(LoginInfo.GameMoney);
		IF_Cash.SetValue(LoginInfo.nCash);
		Image_Level.SetValue(LoginInfo.nLevel);

		SetPhotoImage();
	}

	internal void Show (bool b)
	{
		transform.parent.GetComponent<Canvas>().enabled = b;
	}
}
