/*
 * Plays the shared click sound when this object's Button is clicked, but only while the button is
 * interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		Button button = base.GetComponent<Button>();
		if (button.interactable)
		{
			GameSoundManager.instance.PlayButtonClick();
		}
	}
}
