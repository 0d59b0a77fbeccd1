/*
 * Shows or hides this panel, and on showing passes the level to its ImageFont.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLevelUp : MonoBehaviour {

	public PanelLevelUp () {
	}

	internal void Show (int level)
	{
		gameObject.SetActive(true);
		// Needs an ImageFont on this same GameObject.
		GetComponent<ImageFont>().SetValue(level);
	}

	internal void Hide()
	{
		gameObject.SetActive(false);
	}
}
