/*
 * Keeps the achievement list under this object's transform and reuses row objects through a pool.
 * OpenAchieve empties the list and requests it from the server, and each AddAchieveItem call fills
 * one row. A confirmed reward triggers the same reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveManager : MonoBehaviour
{
    private static AchieveManager m_instance;

    public static AchieveManager instance
    {
        get
        {
            // Looked up once with FindObjectOfType and cached; it stays null if no AchieveManager
            // exists in the scene.
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(AchieveManager)) as AchieveManager;
            }
            return m_instance;
        }
    }
    List<GameObject> m_AchiItemList;
    public GameObject prefab;
    public GameObject pool;

    public void Awake()
    {
        m_AchiItemList = new List<GameObject>();
    }

    internal void Reset()
    {
        m_AchiItemList.RemoveRange(0, m_AchiItemList.Count);
        // Uses GetChild(0) each time because SetParent moves the child out, which lowers
        // childCount until the loop ends.
        while (transform.childCount > 0)
        {
            Transform t = transform.GetChild(0);
            t.gameObject.SetActive(false);
            t.SetParent(pool.transform);
        }
    }

    internal void AddAchieveItem(long nTrophyIdx, string strSubject, string strContents, string strIcon, long nMax, long nValue, int nState, int nItemType, long nItemValue)
    {
        GameObject item;
        // Takes a pooled row when one exists; otherwise it instantiates the prefab.
        if (pool.transform.childCount == 0)
        {
            item = GameObject.Instantiate(prefab) as GameObject;
        }
        else
        {
            
            item = pool.transform.GetChild(0).gameObject;
            item.gameObject.SetActive(true);
        }
        item.GetComponent<AchieveItem>().Set(nTrophyIdx, strSubject, strContents, strIcon, nMax, nValue, nState, nItemType, nItemValue);
        item.transform.SetParent(transform);
        // Reparenting keeps world scale by default, so local scale is reset to 1.
        item.transform.localScale = new Vector3(1, 1, 1);
        m_AchiItemList.Add(item);
    }

    /// <summary>
    /// The index argument is not read; the whole list is reloaded instead.
    /// </summary>
    internal void TrophyConfirm(long nTrophyIdx)
    {
        OpenAchieve();
    }

    internal void OpenAchieve()
    {
        // Clearing first means rows added afterwards do not stack on the old ones.
        Reset();
        SocketManager.SendPacket(COMM_MSG.CSR_CP_TROPHY_LIST);
        LoadingCircleManager.instance.AddWait("TROPHY_LIST");


    }
}
