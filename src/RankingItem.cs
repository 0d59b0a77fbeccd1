/*
 * Shows one ranking row with rank, name, comma-formatted money and a photo loaded by coroutine; a
 * rank of 0 or below turns the row into a placeholder.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RankingItem : MonoBehaviour
{
    private Text TextRank;
    private Text TextName;
    private Text TextPoint;
    public Image Image_Photo;

    private void Awake()
    {
        Init();
    }

    internal void Init()
    {
        TextRank = transform.FindChild("Text_Rank").GetComponent<Text>();
        TextName = transform.FindChild("Text_Name").GetComponent<Text>();
        TextPoint = transform.FindChild("Text_Gold").GetComponent<Text>();


        Image_Photo = transform.FindChild("Panel_Icon").FindChild("Image_Icon").GetComponent<Image>();
    }


    /// <summary>
    /// For a positive rank the photo comes from GD.g_PhotoUrl and LoginInfo.nSex rather than from
    /// the arguments. Otherwise the name shows a localized waiting text and the icon panel is
    /// hidden.
    /// </summary>
    internal void Set(int nNo, string strNick, long nTmoney, short nSex)
    {
        if (nNo > 0)
        {
            TextRank.text = nNo.ToString();
            TextName.text = strNick;
            TextPoint.text = GD.ToCommaString(nTmoney);
            StartCoroutine(LoadPhoto(GD.g_PhotoUrl, LoginInfo.nSex));
        }
        else
        {
            TextRank.text = string.Empty;
            TextName.text = MyLocalize.Get("랭킹 등록 대기중");
            TextPoint.text = string.Empty;

            transform.FindChild("Panel_Icon").gameObject.SetActive(false);
        }
    }

    internal void Set(int nNo, string strNick, long nTmoney,string strPhotoURL, short nSex)
    {
        TextRank.text = nNo.ToString();
        TextName.text = strNick;
        TextPoint.text = GD.ToCommaString(nTmoney);
        StartCoroutine(LoadPhoto(strPhotoURL,nSex ));
    }

    IEnumerator LoadPhoto(string url, short nSex)
    {
        if (url.Equals(string.Empty))
        {
            Image_Photo.sprite = GD.DefaultCaracterSprite(nSex == 1);
        }
        
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            Image_Photo.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2());
        }
        else
        {
            Image_Photo.sprite = GD.DefaultCaracterSprite(nSex == 1);
        }
        www.Dispose();
    }
}
