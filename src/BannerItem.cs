/*
 * Displays one banner: Set stores its info and starts a coroutine that downloads the image URL,
 * builds a sprite from the texture, and places it on the Image_Banner child; a click opens the
 * link URL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BannerItem : MonoBehaviour {

	private BannerInfo m_BannerInfo;

	internal void Set( BannerInfo bannerInfo )
	{
		m_BannerInfo = bannerInfo;
		StartCoroutine( LoadImage() );
	}

	IEnumerator LoadImage()
	{
		WWW www = new WWW( m_BannerInfo.ImageUrl );
		yield return www;
		m_BannerInfo.sprite = Sprite.Create(www.texture, new Rect(0,0,www.texture.width, www.texture.height), new Vector2());
		transform.FindChild("Image_Banner").GetComponent<Image>().sprite = m_BannerInfo.sprite;
	}

	public void OnClickBanner()
	{
		Application.OpenURL( m_BannerInfo.LinkUrl );
	}
}
