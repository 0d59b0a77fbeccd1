/*
 * Draws one player's seat: money, name, level, a sex icon, and a portrait that switches between a
 * photo and a character image. Awake resolves the widgets by fixed child paths and treats the
 * waiting layout, the character and background images, and the exit, turn and first markers as
 * optional. Set stores a GamePlayerInfo and redraws through UpdateUI, which also picks the photo
 * source and may start a download coroutine. SetResult redraws the same fields for the result
 * screen without loading a photo and resets to the character view. Reset switches back to the
 * waiting layout, and m_bCharacter, shared by the click handlers and UpdatePhotoCharacter, chooses
 * which image is visible.
 */
using UnityEngine;
using System.Collections;

public class PlayerUIManager : MonoBehaviour
{
    private const string TAG = "PlayerUIManager";

    private UnityEngine.UI.Text Text_Gold;
    private ImageSelecter IS_Sex;
    private ImageFont ImageFont_Level;

    private UnityEngine.UI.Image Image_First;

    private UnityEngine.UI.Image Image_Photo;
    private UnityEngine.UI.Image Image_Character;
    private UnityEngine.UI.Image Image_BG;
    private ImageSelecter Panel_Photo;
    private GameObject ToggleTap_Photo;
    private UnityEngine.UI.Toggle Toggle_Character;
    private UnityEngine.UI.Toggle Toggle_Photo;

    private UnityEngine.UI.Text Text_ID;
    private UnityEngine.UI.Image Image_Exit;
    private UnityEngine.UI.Image Image_Turn;

    private GameObject layoutPlayer;
    private GameObject layoutWaiting;

    /// <summary>
    /// Most methods dereference this, so Set or SetResult must run before UpdateUI, the click
    /// handlers or a photo load.
    /// </summary>
    private GamePlayerInfo m_PlayerInfo;
    /// <summary>
    /// true shows the character image and false shows the photo; Awake starts it at true.
    /// </summary>
    private bool m_bCharacter;

    void Awake()
    {
        layoutPlayer = transform.FindChild("Layout_Player").gameObject;
        // Layout_Waiting is optional, and every later use of layoutWaiting checks it for null.
        Transform tr = transform.FindChild("Layout_Waiting");
        if (tr != null)
            layoutWaiting = tr.gameObject;

        Text_Gold = transform.FindChild("Layout_Player").FindChild("Panel_Info").FindChild("Text_Gold").GetComponent<UnityEngine.UI.Text>();
        Text_ID = transform.FindChild("Layout_Player").FindChild("Panel_Info").FindChild("Text_ID").GetComponent<UnityEngine.UI.Text>();
        IS_Sex = transform.FindChild("Layout_Player").FindChild("Panel_Info").FindChild("Panel_Level").FindChild("Image_Sex").FindChild("Image").GetComponent<ImageSelecter>();
        ImageFont_Level = transform.FindChild("Layout_Player").FindChild("Panel_Info").FindChild("Panel_Level").GetComponent<ImageFont>();
        Panel_Photo = transform.FindChild("Layout_Player").FindChild("Panel_Photo").GetComponent<ImageSelecter>();
        ToggleTap_Photo = transform.FindChild("Layout_Player").FindChild("ToggleGroup").FindChild("Toggle_Photo").FindChild("Background").gameObject;
        Toggle_Character = transform.FindChild("Layout_Player").FindChild("ToggleGroup").FindChild("Toggle_Character").GetComponent<UnityEngine.UI.Toggle>();
        Toggle_Photo = transform.FindChild("Layout_Player").FindChild("ToggleGroup").FindChild("Toggle_Photo").GetComponent<UnityEngine.UI.Toggle>();
        Image_Photo = transform.FindChild("Layout_Player").FindChild("Panel_Photo").FindChild("Image_Photo").GetComponent<UnityEngine.UI.Image>();

        // These children exist only on some panels; if Image_Character stays null,
        // SetCharacterImage returns early and UpdatePhotoCharacter shows only the photo.
        tr = transform.FindChild("Layout_Player").FindChild("Panel_Photo").FindChild("Image_Character");
        if (tr != null)
        {
            Image_Character = tr.GetComponent<UnityEngine.UI.Image>();
        }

        tr = transform.FindChild("Layout_Player").FindChild("Panel_Photo").FindChild("Image_CharacterBG");
        if (tr != null)
        {
            Image_BG = tr.GetComponent<UnityEngine.UI.Image>();
        }

        // The exit, turn and first markers are optional; their setters do nothing when the marker
        // is absent.
        tr = transform.FindChild("Image_Exit");
        if (tr != null)
        {
            Image_Exit = tr.GetComponent<UnityEngine.UI.Image>();
        }

        tr = transform.FindChild("Image_Turn");
        if (tr != null)
        {
            Image_Turn = tr.GetComponent<UnityEngine.UI.Image>();
        }

        tr = transform.FindChild("Image_First");
        if (tr != null)
        {
            Image_First = tr.GetComponent<UnityEngine.UI.Image>();
        }

        m_bCharacter = true;
    }

    /// <summary>
    /// Only the image's enabled flag is toggled; its GameObject stays active.
    /// </summary>
    internal void SetFirst(bool b)
    {
        if (Image_First != null)
        {
            Image_First.enabled = b;
        }
    }

    public void SetTurn(bool b)
    {
        if (Image_Turn != null)
        {
            Image_Turn.enabled = b;
        }
    }

    internal void SetMoney(long nMoney)
    {
        Text_Gold.text = GD.ToCommaString(nMoney);
    }

    internal void Set(GamePlayerInfo playerInfo)
    {
        // A photo still loading for the panel's previous player is dropped; UpdateUI loads this one's.
        StopAllCoroutines();
        m_PlayerInfo = playerInfo;
        UpdateUI();
    }

    /// <summary>
    /// Redraws the same text and level as UpdateUI, but it hides the photo toggle tab, never loads
    /// a photo, and resets m_bCharacter to true.
    /// </summary>
    internal void SetResult(GamePlayerInfo playerInfo)
    {
        m_PlayerInfo = playerInfo;

        Text_Gold.text = GD.ToCommaString(m_PlayerInfo.m_Money);
        Text_ID.text = m_PlayerInfo.m_strName;
        ImageFont_Level.SetValue(m_PlayerInfo.m_Level);

        // An m_Sex of 1 selects sex icon 0 and any other value selects icon 1; DefaultSprite uses
        // the same test to choose the default character.
        if (m_PlayerInfo.m_Sex == 1)
        {
            IS_Sex.SetImageIndex(0);
        }
        else
        {
            IS_Sex.SetImageIndex(1);
        }

        ToggleTap_Photo.gameObject.SetActive(false);
        SetCharacterImage();
        m_bCharacter = true;
        UpdatePhotoCharacter();

        layoutPlayer.SetActive(true);
        if (layoutWaiting != null)
            layoutWaiting.SetActive(false);
    }

    /// <summary>
    /// For users and network players with a photo URL, the picture arrives later through LoadPhoto,
    /// so until the download finishes Image_Photo keeps whatever sprite it had before.
    /// </summary>
    internal void UpdateUI()
    {
        Text_Gold.text = GD.ToCommaString(m_PlayerInfo.m_Money);
        Text_ID.text = m_PlayerInfo.m_strName;
        ImageFont_Level.SetValue(m_PlayerInfo.m_Level);

        if (m_PlayerInfo.m_Sex == 1)
        {
            IS_Sex.SetImageIndex(0);
        }
        else
        {
            IS_Sex.SetImageIndex(1);
        }

        SetPhotoImage();
        SetCharacterImage();
        UpdatePhotoCharacter();

        layoutPlayer.SetActive(true);
        if (layoutWaiting != null)
            layoutWaiting.SetActive(false);
    }

    /// <summary>
    /// Chooses the photo source by player type. The local user gets the cached GD.g_PhotoTexture,
    /// then GD.g_PhotoUrl, then the default sprite. Network players get their own URL or the
    /// default. AI players get no photo tab and are switched to the character view.
    /// </summary>
    private void SetPhotoImage()
    {
        switch (m_PlayerInfo.GetPlayerType())
        {
            case GamePlayer.E_TYPE.USER:

                ToggleTap_Photo.gameObject.SetActive(true);

                if (GD.g_PhotoTexture == null)
                {
                    if (GD.g_PhotoUrl.Equals(string.Empty))
                    {
                        Image_Photo.sprite = DefaultSprite();
                    }
                    else
                    {
                        StartCoroutine(LoadPhoto(GD.g_PhotoUrl));
                    }
                }
                else
                {
                    // The sprite covers the whole texture, and its pivot is new Vector2(), which
                    // is (0,0), the bottom-left corner.
                    Image_Photo.sprite = Sprite.Create(GD.g_PhotoTexture, new Rect(0, 0, GD.g_PhotoTexture.width, GD.g_PhotoTexture.height), new Vector2());
                }
                break;
            case GamePlayer.E_TYPE.NETPLAYER:

                ToggleTap_Photo.gameObject.SetActive(true);

                if (m_PlayerInfo.m_strPhotoUrl.Equals(string.Empty))
                {
                    Image_Photo.sprite = DefaultSprite();
                }
                else
                {
                    StartCoroutine(LoadPhoto(m_PlayerInfo.m_strPhotoUrl));
                }
                break;

            // Panel_Photo is set to index 0 here, but the UpdatePhotoCharacter call just after it
            // sets index 1 whenever Image_Character exists.
            case GamePlayer.E_TYPE.AI:

                ToggleTap_Photo.gameObject.SetActive(false);

                m_bCharacter = true;
                Panel_Photo.SetImageIndex(0);
                UpdatePhotoCharacter();
                break;
        }
    }

    internal void setExit(bool b)
    {
        if (Image_Exit != null)
        {
            Image_Exit.enabled = b;
        }
    }

    /// <summary>
    /// Unlike setExit, this does not check for null, so it can only be called on panels that have
    /// an Image_Exit child.
    /// </summary>
    internal bool GetExit()
    {
        return Image_Exit.enabled;
    }

    /// <summary>
    /// Blanks the text and level, hides the photo, shows the waiting layout, and clears all three
    /// markers; m_PlayerInfo keeps its last value.
    /// </summary>
    internal void Reset()
    {
        Text_Gold.text = string.Empty;
        Text_ID.text = string.Empty;
        ImageFont_Level.SetValue(0);

        Image_Photo.enabled = false;
        IS_Sex.GetComponent<UnityEngine.UI.Image>().enabled = true;

        layoutPlayer.SetActive(false);
        if (layoutWaiting != null)
            layoutWaiting.SetActive(true);

        ResetUI();
    }

    /// <summary>
    /// Updates only the money and level text; m_PlayerInfo is not changed.
    /// </summary>
    internal void Set(long nGameMoney, short nLevel)
    {
        Text_Gold.text = GD.ToCommaString(nGameMoney);
        ImageFont_Level.SetValue(nLevel);
    }

    private bool IsHome()
    {
        if (gameObject.name.Equals("Panel_PlayerHome"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private IEnumerator LoadPhoto(string url)
    {
        if (url.Equals(string.Empty))
        {
            Image_Photo.sprite = DefaultSprite();
        }
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            m_PlayerInfo.m_Photo = www.texture;
            Image_Photo.sprite = Sprite.Create(m_PlayerInfo.m_Photo, new Rect(0, 0, m_PlayerInfo.m_Photo.width, m_PlayerInfo.m_Photo.height), new Vector2());
        }
        else
        {
            GD.LOG(TAG, www.error);
            Image_Photo.sprite = DefaultSprite();
        }
    }

    /// <summary>
    /// Picks the character sprite and its background by player type: the local user reads
    /// LoginInfo, other players read their GamePlayerInfo, and for AI players m_strPhotoUrl is used
    /// as the character resource name. A non-empty name loads every sprite under
    /// Image/Character/&lt;name&gt; and takes the second one, so that resource must contain at
    /// least two sprites. The background path appends the item class, so class 3 loads
    /// Image/CharacterUI/CharaterBG_03.
    /// </summary>
    private void SetCharacterImage()
    {
        if (Image_Character == null)
            return;

        switch (m_PlayerInfo.GetPlayerType())
        {
            case GamePlayer.E_TYPE.USER:
                if (LoginInfo.sCharImg.Equals(string.Empty))
                {
                    Image_Character.sprite = GD.DefaultCaracterSprite(m_PlayerInfo.m_Sex == 1);
                    Image_BG.sprite = Resources.Load<Sprite>("Image/CharacterUI/CharaterBG_01");
                }
                else
                {
                    string s = LoginInfo.sCharImg;
                    Image_Character.sprite = Resources.LoadAll<Sprite>("Image/Character/" + s)[1];
                    Image_BG.sprite = Resources.Load<Sprite>("Image/CharacterUI/CharaterBG_0" + LoginInfo.nItemClass);
                }
                break;
            case GamePlayer.E_TYPE.NETPLAYER:
                if (m_PlayerInfo.m_strCharImg.Equals(string.Empty))
                {
                    Image_Character.sprite = GD.DefaultCaracterSprite(m_PlayerInfo.m_Sex == 1);
                }
                else
                {
                    string s = m_PlayerInfo.m_strCharImg;
                    Image_Character.sprite = Resources.LoadAll<Sprite>("Image/Character/" + s)[1];
                }
                Image_BG.sprite = Resources.Load<Sprite>("Image/CharacterUI/CharaterBG_0" + m_PlayerInfo.m_nItemClass);
                break;
            case GamePlayer.E_TYPE.AI:
                if (m_PlayerInfo.m_strPhotoUrl.Equals(string.Empty))
                {
                    Image_Character.sprite = DefaultSprite();
                }
                else
                {
                    string s = m_PlayerInfo.m_strPhotoUrl;
                    Image_Character.sprite = Resources.LoadAll<Sprite>("Image/Character/" + s)[1];
                }
                Image_BG.sprite = Resources.Load<Sprite>("Image/CharacterUI/CharaterBG_0" + m_PlayerInfo.m_nItemClass);
                break;
        }
    }

    private Sprite DefaultSprite()
    {
        return GD.DefaultCaracterSprite(m_PlayerInfo.m_Sex == 1);
    }

    /// <summary>
    /// Tells whether the player layout is active: Set, SetResult and UpdateUI turn it on, and Reset
    /// turns it off.
    /// </summary>
    internal bool IsUserJoin()
    {
        return layoutPlayer.active;
    }

    internal void ResetUI()
    {
        setExit(false);
        SetFirst(false);
        SetTurn(false);
    }

    /// <summary>
    /// Copies the character toggle's state into m_bCharacter and redraws. AI players are ignored
    /// because they only have the character view.
    /// </summary>
    public void OnClickPhotoTap()
    {
        if (m_PlayerInfo.GetPlayerType() == GamePlayer.E_TYPE.AI)
        {
            return;
        }

        if (Toggle_Character.isOn)
            m_bCharacter = true;
        else
            m_bCharacter = false;

        UpdatePhotoCharacter();
    }

    /// <summary>
    /// Redraws nothing itself: it flips m_bCharacter and then switches on the toggle that matches
    /// the new value.
    /// </summary>
    public void OnClickPhotoImage()
    {
        if (m_PlayerInfo.GetPlayerType() == GamePlayer.E_TYPE.AI)
        {
            return;
        }

        m_bCharacter = !m_bCharacter;
        if (m_bCharacter)
        {
            Toggle_Character.isOn = true;
        }
        else
        {
            Toggle_Photo.isOn = true;
        }
    }

    /// <summary>
    /// Applies m_bCharacter: either panel index 1 with only the character visible, or index 0 with
    /// only the photo visible. Panels without a character image always use index 0 and show the
    /// photo.
    /// </summary>
    private void UpdatePhotoCharacter()
    {
        if (Image_Character != null)
        {
            if (m_bCharacter)
            {
                Panel_Photo.SetImageIndex(1);
                Image_Photo.enabled = false;
                Image_Character.enabled = true;
            }
            else
            {
                Panel_Photo.SetImageIndex(0);
                Image_Photo.enabled = true;
                Image_Character.enabled = false;
            }
        }
        else
        {
            Panel_Photo.SetImageIndex(0);
            Image_Photo.enabled = true;
        }
    }
}
