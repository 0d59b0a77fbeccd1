/*
 * On-screen log panel. Each AddLog clones a Text template under a scroll content object and
 * resizes that content to 20 units per child.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLog : MonoBehaviour {
    public Text text;
    public GameObject contents;
    public Scrollbar scrollbar;
    static GameLog m_instance;

    public static GameLog instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(GameLog)) as GameLog;
            }
            return m_instance;
        }
    }
	// Use this for initialization
	void Start () {
        // Caching the instance here matters because FindObjectOfType does not return inactive
        // objects, and the next line deactivates this one.
        if (!m_instance)
        {
            m_instance = FindObjectOfType(typeof(GameLog)) as GameLog;
        }
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void AddLog(string str)
    {
        Text preText = Instantiate(text) as Text;
        preText.text = str;
        preText.transform.SetParent(contents.transform);
        RectTransform rt = contents.GetComponent<RectTransform>();
        int count = contents.transform.childCount;
        // With 5 children the height becomes 100. The scrollbar is then moved to its 0 end.
        rt.sizeDelta = new Vector2(rt.rect.width, count * 20);
        scrollbar.value = 0;
    }
}
