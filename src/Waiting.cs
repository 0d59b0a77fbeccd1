/*
 * Animates a three-dot waiting indicator that adds a dot each second and repeats every four
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Waiting : MonoBehaviour 
{
	private Image imageDot1 = null;
	private Image imageDot2 = null;
	private Image imageDot3 = null;

	/// <summary>
	/// Dots are found once under Panel_Wait.
	/// </summary>
	void Awake()
	{
		imageDot1 = transform.FindChild("Panel_Wait").FindChild("Image_Dot1").GetComponent<Image>();
		imageDot2 = transform.FindChild("Panel_Wait").FindChild("Image_Dot2").GetComponent<Image>();
		imageDot3 = transform.FindChild("Panel_Wait").FindChild("Image_Dot3").GetComponent<Image>();
	}


	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Whole seconds of game time modulo 4 set how many dots show: at 6.7 seconds, 6 % 4 is 2,
		// so the first two dots are on.
		int dots = (int)Time.time % 4;

		switch(dots)
		{
		case 0:
			imageDot1.enabled = false;
			imageDot2.enabled = false;
			imageDot3.enabled = false;
			break;
		case 1:
			imageDot1.enabled = true;
			imageDot2.enabled = false;
			imageDot3.enabled = false;
			break;
		case 2:
			imageDot1.enabled = true;
			imageDot2.enabled = true;
			imageDot3.enabled = false;
			break;
		case 3:
			imageDot1.enabled = true;
			imageDot2.enabled = true;
			imageDot3.enabled = true;
			break;

		}
	}
}
