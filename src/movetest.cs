using UnityEngine;

public class movetest : MonoBehaviour {

	public GameObject obj;

	// Use this for initialization
	void Start () {
		// Tweens this object toward obj's transform over two seconds.
		iTween.MoveTo(gameObject, iTween.Hash("position",obj.transform,"time",2.0f,"looptype","loop "));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
