using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// VIP panel row. It carries no logic of its own.
/// </summary>
public class VipItem : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
