/*
 * Holds test switches set in the Inspector and a list of game log strings, reachable through a
 * cached FindObjectOfType lookup; Start and Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSetting : MonoBehaviour {

    public bool TEST_MODE = true;
    public bool TEST_LOG;
	public List<string> Gamelog = new List<string>();
    static TestSetting m_instance;
    static public TestSetting instance{
        get {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(TestSetting)) as TestSetting;
            }
            return m_instance;
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
