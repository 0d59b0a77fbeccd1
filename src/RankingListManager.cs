/*
 * Builds a ranking list by cloning a row prefab or a separator line under this object; every clone
 * goes into m_ItemList in the order added, so the list matches the on-screen order.
 */
using UnityEngine;
using System.Collections.Generic;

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
        // Makes a fresh clone on each call; pool is not drawn on here.
        GameObject item = Instantiate(prefab) as GameObject;

        item.SetActive(true);
        item.GetComponent<RankingItem>().Set( nNo,  strNick,  nTmoney, strPhotoURL,nSex);
        item.transform.SetParent(transform);
        // Resetting local scale after SetParent keeps the clone at its prefab size.
        item.transform.localScale = new Vector3(1f, 1f, 1f);

        m_ItemList.Add(item);
    }



    internal void AddLine()
    {
        GameObject line = Instantiate(ObjLine) as GameObject;

        line.SetActive(true);
        line.transform.SetParent(transform);
        line.transform.localScale = new Vector3(1f, 1f, 1f);

        m_ItemList.Add(line);
    }

    internal void RecvListDone()
    {
        
    }
}
