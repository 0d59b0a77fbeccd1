using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ranking rows and separator lines share one list in the order they are added. Every add
/// instantiates a new object.
/// </summary>
public class RankingListManager : MonoBehaviour
{
    private List<GameObject> m_ItemList;

    public GameObject prefab;
    public GameObject ObjLine;
    public GameObject pool;


    public void Awake()
    {
        m_ItemList = new List<GameObject>();
    }

    internal void Init()
    {

    }

    internal void AddItem(int nNo, long nSeq, string strNick, long nTmoney, string strPhotoURL, short nSex)
    {
        GameObject obj;
        obj = Instantiate(prefab) as GameObject;

        // Activated before Set because RankingItem assigns its texts in Awake, and StartCoroutine
        // needs an active object.
        obj.SetActive(true);
        obj.GetComponent<RankingItem>().Set( nNo,  strNick,  nTmoney, strPhotoURL,nSex);
        obj.transform.SetParent(transform);
        // Scale is reset because SetParent keeps world scale.
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        m_ItemList.Add(obj);
    }



    internal void AddLine()
    {
        GameObject obj;
        obj = Instantiate(ObjLine) as GameObject;

        obj.SetActive(true);
        obj.transform.SetParent(transform);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        m_ItemList.Add(obj);
    }

    internal void RecvListDone()
    {
        
    }
}
