/*
 * Sweeps an Image's fill back and forth, using fillClockwise as the direction flag and flipping it
 * whenever the fill reaches full or empty.
 */
using UnityEngine;
using UnityEngine.UI;


public class LodingEffect : MonoBehaviour {
	private Image FillImg;
	/// <summary>
	/// Fill change per second; at 1 a sweep from empty to full takes one second.
	/// </summary>
	public int Speed = 1;

	private void Awake()
	{
		// Expects an Image on this GameObject; without one, Update fails on first use.
		FillImg = transform.GetComponent<Image>();
	}
	
	private void Update ()
	{
		if(FillImg.fillClockwise)
		{
			FillImg.fillAmount += Speed * Time.deltaTime;
		}
		else
		{
			FillImg.fillAmount -= Speed * Time.deltaTime;
		}

		if(FillImg.fillAmount >= 1.0f)
		{
			FillImg.fillClockwise = false;
		}

		if(FillImg.fillAmount <= 0.0f)
		{
			FillImg.fillClockwise = true;
		}
	}
}
