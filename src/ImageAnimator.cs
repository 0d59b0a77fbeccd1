/*
 * Plays a countdown-style pop on this object. It scales the object to 10 at once. After 0.5 s it
 * plays the ready sound and fades in while shrinking to 1 over time1. It waits time2, fades out
 * over time3, then plays the start sound.
 */
using UnityEngine;
using System.Collections;

public class ImageAnimator : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartAnimation(float time1 , float time2 , float time3)
    {
        Vector3 scale = new Vector3(10, 10, 10);
        gameObject.transform.localScale = scale;
        StartCoroutine(Animation( time1 ,  time2 ,  time3));
    }

    IEnumerator Animation( float time1, float time2, float time3)
    {
        yield return new WaitForSeconds( 0.5f);
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_READY);
        Vector3 v3 = new Vector3(1, 1, 1);
        iTween.FadeTo(gameObject, 1, time1);
        iTween.ScaleTo(gameObject, v3, time1);

        // time2 counts from the start of the fade-in. With 0.5, 1 and 0.5, ready sounds at 0.5 s,
        // the fade-out begins at 1.5 s and start sounds at 2.0 s.
        yield return new WaitForSeconds(time2);
        iTween.FadeTo(gameObject, 0, time3);
    
        yield return new WaitForSeconds(time3);
        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_START);
    }
}
