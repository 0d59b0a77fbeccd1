/*
 * Stretches the camera viewport once in Awake, by how far the screen's height-to-width ratio
 * differs from 0.5625.
 */
using UnityEngine;

public class CameraResolution : MonoBehaviour {
    public bool width;
    public bool height;

    private void Awake() {
        Camera cam = GetComponent<Camera>();
        float ratio = Screen.height / (float)Screen.width;
        float baseRatio = 0.5625f;
        Rect rect = new Rect(cam.rect);
        if (width) {
            // For example, 1024x768 gives a ratio of 0.75, so the width grows by 0.75 / 0.5625,
            // about 1.33.
            rect.width = rect.width / baseRatio * ratio;
        }
        if (height) {
            rect.height = rect.height * baseRatio / ratio;
        }
        cam.rect = rect;
    }
}
