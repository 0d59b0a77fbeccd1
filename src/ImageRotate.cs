using UnityEngine;

public class ImageRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Turns the z axis by -90 degrees over 1 second at a steady rate, repeating without end.
        iTween.RotateAdd(gameObject, iTween.Hash("z", -90, "time", 1f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   
}
