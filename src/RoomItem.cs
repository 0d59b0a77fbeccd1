/*
 * Draws one lobby room entry from its RoomInfo: a title image for the playing state, the base
 * credit, a channel-number label and one picture per user slot. JoinRoom sends a join request for
 * that room. ChannelManager supplies the RoomInfo through SetRoomInfo, or edits it directly and
 * then calls UpdateUI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class RoomItem : MonoBehaviour
{
    public RoomInfo m_RoomInfo;


    private ImageSelecter m_Title;
    private Text m_Price;
    private Text m_TextRoomNumber;

    /// <summary>
    /// One image per user slot, filled by child path in Awake; UpdateUI indexes it up to
    /// GD.DF_MAX_USER_COUNT.
    /// </summary>
    private UnityEngine.UI.Image[] m_ImagePlayer = new UnityEngine.UI.Image[GD.DF_MAX_USER_COUNT];

    private Sprite m_baceSprite;
    public RoomItem()
    {
        
    }
    public void Awake()
    {
        m_TextRoomNumber = transform.FindChild("Text_RoomNumber").GetComponent<Text>();
        m_Title = transform.FindChild("Image_Title").GetComponent<ImageSelecter>();
        m_Price = transform.FindChild("Text_BetPrice").GetComponent<Text>();
        m_ImagePlayer[0] = transform.FindChild("Panel_Players").FindChild("Panel_Player1").FindChild("Image_BG").FindChild("Image_Player").GetComponent<Image>();
        m_ImagePlayer[1] = transform.FindChild("Panel_Players").FindChild("Panel_Player2").FindChild("Image_BG").FindChild("Image_Player").GetComponent<Image>();
        m_ImagePlayer[2] = transform.FindChild("Panel_Players").FindChild("Panel_Player3").FindChild("Image_BG").FindChild("Image_Player").GetComponent<Image>();
        m_ImagePlayer[3] = transform.FindChild("Panel_Players").FindChild("Panel_Player4").FindChild("Image_BG").FindChild("Image_Player").GetComponent<Image>();

        // Sprite drawn for slots that hold no user.
        m_baceSprite = LocalizeImage.LoadInto1();
    }

    internal void SetRoomInfo(RoomInfo roomInfo)
    {
        // An inactive object keeps its old RoomInfo and is not redrawn.
        if (!gameObject.active) return;
        m_RoomInfo = roomInfo;

        UpdateUI();
    }

    IEnumerator SetImage(UnityEngine.UI.Image image, PlayerInfo playerInfo)
    {
        GD.LOG("SetImage", "playerInfo " + playerInfo.strPhotoUrl);
        if (playerInfo.strPhotoUrl.Equals(string.Empty))
        {
            image.sprite = GD.DefaultCaracterSprite(playerInfo.nSex == 1);
        }
        else
        {

            WWW www = new WWW(playerInfo.strPhotoUrl);
            yield return www;
            image.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2());
        }
    }


    public void JoinRoom()
    {

        GD.LOG("JoinRoom", "nNumber:" + m_RoomInfo.nNumber);

        // The room is identified by channel and number, the same key ChannelManager uses for
        // lookups.
        CSR_LP_JOIN_FIELD.Set(m_RoomInfo.nChannel, m_RoomInfo.nNumber);
        SocketManager.SendPacket(COMM_MSG.CSR_LP_JOIN_FIELD);
    }

    internal void UpdateUI()
    {
        if (m_RoomInfo.bIsPlaying)
        {
            m_Title.SetImageIndex(1);
        }
        else
        {
            m_Title.SetImageIndex(0);
        }

        m_Price.text = m_RoomInfo.lBaseCredit.ToString();
        m_TextRoomNumber.text = m_RoomInfo.nChannel.ToString() + "-" + m_RoomInfo.nNumber.ToString();

        for (int i = 0; i < GD.DF_MAX_USER_COUNT; i++)
        {
            // A slot whose nIndex is 99 is drawn with the base sprite; any other value shows a
            // user picture.
            if(m_RoomInfo.user[i].nIndex!=99)
            {
                if (m_RoomInfo.user[i].strPhotoUrl.Equals(string.Empty))
                {
                    // 정보가 없는사람
                    m_ImagePlayer[i].sprite = GD.DefaultCaracterSprite(m_RoomInfo.user[i].nSex == 1);
                }
                else
                {
                    try
                    {
                        // The photo URL is used as a resource name under Image/Character/, and the
                        // second sprite of that asset is taken. A missing asset, or one with fewer
                        // than two sprites, throws, and the catch falls back to the default
                        // character sprite.
                        m_ImagePlayer[i].sprite = Resources.LoadAll<Sprite>("Image/Character/" + m_RoomInfo.user[i].strPhotoUrl)[1];
                    }
                    catch (Exception)
                    {
                        m_ImagePlayer[i].sprite = GD.DefaultCaracterSprite(m_RoomInfo.user[i].nSex == 1);
                    }
                }
            }
            else
            {
                m_ImagePlayer[i].sprite = m_baceSprite;
            }
        }

    }
}
