using UnityEngine;

/// <summary>
/// The empty Start and Update callbacks do nothing.
/// </summary>
public class CharaterBagManager : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
