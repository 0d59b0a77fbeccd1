/*
 * Shows or hides the achievement panel's Image together with the Image on each direct child.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelAchie : MonoBehaviour {


    internal void Show()
    {
        GetComponent<Image>().enabled = true;
        // Each direct child needs an Image component, because its enabled flag is set without a
        // null check.
        for(int i=0; i<transform.GetChildCount();i++)
        {
            transform.GetChild(i).GetComponent<Image>().enabled = true;
        }
    }

    internal void Hide()
    {
        GetComponent<Image>().enabled = false;
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            transform.GetChild(i).GetComponent<Image>().enabled = false;
        }
    }
}
