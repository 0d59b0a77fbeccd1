/*
 * Swaps child images to show a button's normal, pressed or disabled look, driven by pointer events
 * and its enabled flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MyButton : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    Image image_Normal;
    Image image_Pressed;
    Image image_Disable;
    public Button button;
    bool bPressed;
    bool bEntered;
    /// <summary>
    /// Kept in step with button.interactable through Start and SetEnable; while it is false every
    /// pointer event is ignored.
    /// </summary>
    public bool bEnable;

    public void Awake()
    {
        image_Normal = transform.FindChild("Image_Normal").GetComponent<Image>();
        image_Pressed = transform.FindChild("Image_Pressed").GetComponent<Image>();

        // The disabled image is optional, so every later use of it checks for null.
        Transform t = transform.FindChild("Image_Disable");
        if (t != null)
        {
            image_Disable = t.GetComponent<Image>();
        }

        if (button == null)
        {
            button = GetComponent<Button>();
        }
    }

    public void Start()
    {
        // Reads the Button's initial interactable state so the images match it on the first frame.
        bEnable = button.interactable;
        ButtonUpdate();
    }

    public void SetEnable(bool b)
    {
        bEnable = b;
        button.interactable = b;
        ButtonUpdate();
    }



    public void OnPointerDown(PointerEventData eventData)
    {
        if (bEnable)
            SetPressed(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (bEnable)
        {
            // The click sound plays only if the pointer is released while still over the button,
            // the same case in which a press counts as a click.
            if (button.interactable == true && bEntered == true)
            {
                GameSoundManager.instance.PlayButtonClick();
            }

            SetPressed(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (bEnable)
            SetEnter(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (bEnable)
            SetEnter(false);
    }

    void SetPressed(bool b)
    {
        bPressed = b;
        ButtonUpdate();
    }

    void SetEnter(bool b)
    {
        bEntered = b;
        ButtonUpdate();
    }


    void ButtonUpdate()
    {
        if (bEnable == true)
        {
            // Pressing and then dragging off the button falls back to the normal image, because
            // both flags must be true.
            if (bPressed == true && bEntered == true)
            {
                image_Normal.enabled = false;
                image_Pressed.enabled = true;

                if (image_Disable != null)
                {
                    image_Disable.enabled = false;
                }
            }
            else
            {
                image_Normal.enabled = true;
                image_Pressed.enabled = false;

                if (image_Disable != null)
                {
                    image_Disable.enabled = false;
                }
            }
        }
        else
        {
            // When disabled, both normal and pressed images are hidden, so a button with no
            // disabled image shows neither.
            image_Normal.enabled = false;
            image_Pressed.enabled = false;

            if (image_Disable != null)
            {
                image_Disable.enabled = true;
            }
        }
    }
}
