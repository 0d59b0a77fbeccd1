/*
 * Plays the ticket-opening reveal. Callers run Reset, then AddItem once per pulled character, then
 * Show. Show blocks main UI raycasts and starts ShowBallEffect, which launches one ball per item,
 * starts a fade with this component and unblocks input at the end. FadeCallback swaps the box for
 * the result panel, places the characters with CharrcterSet and reveals them one by one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CharacterTicketPopupManager : MonoBehaviour
{
	private static CharacterTicketPopupManager m_instance;	
	private Text			TextTitle;
	private Text			TextSubTitle;
	private GameObject		box;
	
	private GameObject		Panel_UI;
	private Canvas 			m_canvas;
	
	/// <summary>
	/// CharrcterSet fills this with the top- or bottom-row slot used for each item, in ListItem
	/// order. ShowCharacterEffect reveals them by the same index.
	/// </summary>
	private GameObject[]	ObjCharacters	= new GameObject[10];
	internal string			m_strTitle;
	internal string			m_strSubTitle;
	
	private ParticleSystem	BoxEffect;
	public GameObject		BallEffect;
	private Transform[]		ballStartTransform = new Transform[10];
	private Transform[]		ballEndTransform = new Transform[10];
	public GameObject		CharacterEffect;
	
	private GameObject[]	ObjCharactersTop = new GameObject[5];
	private GameObject[]	ObjCharactersBottom = new GameObject[5];
	
	private List<ItemInfo> 	ListItem;
	
	private GameObject		ObjButton;
	
	public static CharacterTicketPopupManager instance {
		get {
			// Unity's null check also treats a destroyed instance as missing, so the search runs
			// again after the old one is destroyed.
			if(!m_instance) {
				m_instance = FindObjectOfType(typeof(CharacterTicketPopupManager)) as CharacterTicketPopupManager;
			}
			return m_instance;
		}
	}
	
	private void Awake() {
		box = this.transform.FindChild ("box").gameObject;
		m_canvas = GetComponent <Canvas> ();
		Panel_UI = this.transform.FindChild ("Panel_UI").gameObject;
		TextTitle = Panel_UI.transform.FindChild ("Text_Title").GetComponent<Text>();
		TextSubTitle = Panel_UI.transform.FindChild ("Text_Sub").GetComponent<Text>();
		BoxEffect = this.transform.FindChild ("BOX_EFFECT").FindChild ("EFFECT").GetComponent<ParticleSystem>();
		
		// ShowBallEffect indexes these ten start and end points by item position.
		for(int i = 0; i < 10;i++) {
			ballStartTransform[i] = this.transform.FindChild ("box").FindChild ("BallTransformS" + i);
			ballEndTransform[i] = this.transform.FindChild ("box").FindChild ("BallTransformE" + i);
		}
		
		for(int i = 0 ; i < 5;i++) {
			ObjCharactersTop[i] = Panel_UI.transform.FindChild ("Panel_Layout").FindChild ("Panel_Top").FindChild ("Panel_Character"+i).gameObject;
			ObjCharactersBottom[i] = Panel_UI.transform.FindChild ("Panel_Layout").FindChild ("Panel_Bottom").FindChild ("Panel_Character"+i).gameObject;
		}
		ObjButton = Panel_UI.transform.FindChild ("Button_OK").gameObject;
	}
	
	internal void Show() {
		//뒤에 버튼
		MainUIManager.instance.SetBlocksRaycassts (false);
		TextTitle.text = m_strTitle;
		TextSubTitle.text = m_strSubTitle;
		box.SetActive (true);
		m_canvas.enabled = true;
		Panel_UI.SetActive (true);
		// Every slot starts hidden with its icon disabled. Used slots are activated by
		// CharrcterSet and get their icons enabled in ShowCharacterEffect.
		for(int i = 0; i < 5;i++) {
			ObjCharactersTop[i].SetActive (false);
			ObjCharactersBottom[i].SetActive (false);
			ObjCharactersTop[i].transform.FindChild ("Panel_Icon").GetComponent<Image>().enabled = false;
			ObjCharactersBottom[i].transform.FindChild ("Panel_Icon").GetComponent<Image>().enabled = false;
		}
		ObjButton.SetActive (false);
		StartCoroutine(ShowBallEffect());
		GameSoundManager.instance.Play (E_SOUND.SND_CHARACTER_BBOBGI_DO);
	}
	
	public void FadeCallback() {
		box.SetActive (false);
		ObjButton.SetActive (true);
		
		StateManager.instance.ShowLobby (false);
		CharrcterSet();
		StartCoroutine(ShowCharacterEffect());
	}
	/// <summary>
	/// With fewer than three items, all of them go in the top row. Otherwise the first count/2 go
	/// on top and the rest below: 7 items give 3 on top and 4 below.
	/// </summary>
	private void CharrcterSet() {
		int count = ListItem.Count;
		if(count < 3) {
			for(int i = 0; i < count;i++) {
				ObjCharacters[i] = ObjCharactersTop[i];
				ObjCharacters[i].SetActive (true);
				SetCharater(ListItem[i],ObjCharacters[i]);
			}
		}else {
			for(int i = 0; i < count;i++) {
				if(i < count/2)
					ObjCharacters[i] = ObjCharactersTop[i];
				else 
					ObjCharacters[i] = ObjCharactersBottom[i - count/2];
				ObjCharacters[i].SetActive (true);
				SetCharater(ListItem[i],ObjCharacters[i]);
			}
		}		
	}
	
	/// <summary>
	/// MaxClass sets how many of the six stars show, and ItemClass sets how many use image 0
	/// instead of 1. With MaxClass 5 and ItemClass 3, stars 0–4 show, 0–2 use image 0, 3–4 use
	/// image 1 and star 5 is hidden.
	/// </summary>
	private void SetCharater(ItemInfo item,GameObject obj) {
		Image image = obj.transform.FindChild ("Panel_Icon").FindChild ("Image_Character").GetComponent<Image>();
		Image BGimage = obj.transform.FindChild ("Panel_Icon").GetComponent<Image>();
		GameObject panel_star = obj.transform.FindChild ("Panel_Icon").FindChild ("Panel_Stars").gameObject;
		GameObject[] stars = new GameObject[6];
		for(int i = 0; i < 6;i++) {
			stars[i] = obj.transform.FindChild ("Panel_Icon").FindChild ("Panel_Stars").FindChild ("Panel_BG").GetChild (i).gameObject;
		}
		
		// Uses the first sprite in the character's sprite sheet.
		image.sprite = Resources.LoadAll<Sprite>("Image/Character/" + item.IconName)[0];
		image.enabled = true;
		// The background is chosen by ItemClass: class 3 loads CharaterBG_03.
		BGimage.sprite = Resources.Load<Sprite>("Image/CharacterUI/CharaterBG_0" + item.ItemClass);
		panel_star.SetActive (true);
		
		for(int i = 0; i < 6;i++) {
			if(item.MaxClass > i)
				stars[i].SetActive (true);
			else
				stars[i].SetActive (false);
			if(item.ItemClass > i)
				stars[i].GetComponent<ImageSelecter>().SetImageIndex (0);
			else
				stars[i].GetComponent<ImageSelecter>().SetImageIndex (1);
		}
	} 
	
	/// <summary>
	/// The box effect plays first. After one second, each character's icon is enabled with a sound
	/// and a particle burst, 0.3 seconds apart.
	/// </summary>
	private IEnumerator ShowCharacterEffect() {
		BoxEffect.Play ();
		yield return new WaitForSeconds(1.0f);
		for (int i = 0; i < ListItem.Count; i++) {
			GameSoundManager.instance.PlayOneShot (E_SOUND.SND_CHARACTER_SHINY);
			ObjCharacters[i].transform.FindChild ("Panel_Icon").GetComponent<Image>().enabled = true;
			ShowCharacterEffect (ObjCharacters [i].transform, CharacterEffect, 2.0f);
			yield return new WaitForSeconds(0.3f);	
		}		
	}
	
	/// <summary>
	/// Spawns the effect at the target and parents it to this popup. It scales the particle size of
	/// the first child, and of that child's children, by GetResolutionSize, then destroys the
	/// effect after the given time.
	/// </summary>
	private void ShowCharacterEffect(Transform transform,GameObject effect,float time) {
		GameObject go = Instantiate (effect, transform.position, transform.rotation) as GameObject;
		go.transform.parent = this.transform;
		
		ParticleSystem particleSystem = go.transform.GetChild (0).GetComponent<ParticleSystem>();
		float scale = GetResolutionSize();
		particleSystem.startSize *= scale;
		for(int i = 0; i < particleSystem.transform.childCount; i++)
			particleSystem.transform.GetChild (i).GetComponent<ParticleSystem>().startSize *= scale;
		particleSystem.Play ();
		StartCoroutine (DestroyObj (go, time));
	}
	
	/// <summary>
	/// Returns 9:16 divided by the screen's height/width. A 1920×1080 screen gives 1.0; a 1024×768
	/// screen gives 0.5625/0.75 = 0.75.
	/// </summary>
	private float GetResolutionSize() {
		float aspect = (float)Screen.height / (float)Screen.width;
		float baseAspect = 9.0f / 16.0f;
		return baseAspect/aspect;
	}
	
	/// <summary>
	/// After 1.5 seconds, one ball per item moves from its start to its end point over three
	/// seconds. Balls launch 0.3 seconds apart, and each is destroyed after two seconds.
	/// </summary>
	private IEnumerator ShowBallEffect() {
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < ListItem.Count; i++) {
			GameObject go = Instantiate (BallEffect, ballStartTransform[i].position, ballStartTransform[i].rotation) as GameObject;
			go.transform.parent = this.transform;
			Vector3 path = ballEndTransform[i].position;
			Hashtable hash = new Hashtable ();
			hash.Add ("path", path);
			hash.Add ("oncomplete", "ShowMainEffect2");
			hash.Add ("time", 1.0f);
			iTween.MoveTo (go, path, 3.0f);
			StartCoroutine (DestroyObj (go, 2.0f));
			yield return new WaitForSeconds(0.3f);
		}
		// The fade starts once every ball is launched. One second later, the looping draw sound is
		// replaced by the completion sound and main UI input is unblocked.
		FadeManager.instance.setFade (1.0f, this);
		yield return new WaitForSeconds(1.0f);
		GameSoundManager.instance.Stop (E_SOUND.SND_CHARACTER_BBOBGI_DO);
		GameSoundManager.instance.PlayOneShot (E_SOUND.SND_CHARACTER_BBOBGI_COMPLETE);
		MainUIManager.instance.SetBlocksRaycassts (true);
	}
	
	private IEnumerator DestroyObj(GameObject obj, float time) {
		yield return new WaitForSeconds(time);
		Destroy (obj);
	}
	
	/// <summary>
	/// Panel_UI stays active here; the next Show resets its contents.
	/// </summary>
	public void Close() {
		BoxEffect.Stop ();
		StateManager.instance.ShowLobby (true);
		box.SetActive (false);
		m_canvas.enabled = false;
	}
	
	private class ItemInfo {
		internal int MaxClass;
		internal int ItemClass;
		internal string IconName;
		public ItemInfo(int nMaxClass, int nItemClass, string strIconName) {
			MaxClass = nMaxClass;
			ItemClass = nItemClass;
			IconName = strIconName;
		}
	}
	
	internal void Reset ()
	{
		// ListItem is created only here, so Reset must run before any AddItem.
		if (ListItem == null)
		{
			ListItem = new List<ItemInfo> ();
		}
		ListItem.Clear ();
	}
	
	internal void AddItem (int nMaxClass, int nItemClass, string strIconName) {
		ListItem.Add (new ItemInfo(nMaxClass, nItemClass, strIconName));
		Debug.Log("AddItem nMaxClass:"+nMaxClass+ "nItemClass:"+nItemClass + "strIconName:"+strIconName);
	}
}
