/*
 * Holds one banner's link address, image address and loaded sprite.
 */
using UnityEngine;

class BannerInfo
{
	public string LinkUrl;
	public string ImageUrl;
	public Sprite sprite;
}
