/*
 * Keeps the visible mail rows as children of this transform and recycles row objects through a
 * pool object instead of destroying them. OpenMailBox clears the rows and requests the post list.
 * AddMailItem and RemoveItem then add or return rows one at a time, and each refreshes the count
 * label from the tracked list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MailBoxManager : MonoBehaviour
{
	private static MailBoxManager m_instance = null;
	public static MailBoxManager instance {
		get {
			if(m_instance == null) {
				m_instance = FindObjectOfType<MailBoxManager>();
			}
			return m_instance;
		}
	}

	private List<GameObject> m_MailItemList;
	public	GameObject	prefab;
	public	GameObject	pool;
	private Text m_TextMailCount;

	public void Awake() {
		this.m_MailItemList = new List<GameObject>();
		m_TextMailCount = transform.parent.parent.FindChild ("Image_Icon").FindChild("Text_MailCount").GetComponent<Text>();
	}

	/// <summary>
	/// 메일박스 초기화..
	/// </summary>
	internal void Reset()
	{
		m_MailItemList.RemoveRange(0, m_MailItemList.Count);
		// Reparenting to the pool shrinks childCount, which is what ends this loop; each child is
		// hidden and moved, not destroyed.
		while(transform.childCount>0) {
			Transform child = transform.GetChild(0);
			child.gameObject.SetActive (false);
			child.SetParent(pool.transform);
		}
		
		m_TextMailCount.text = "0";
	}

	/// <summary>
	/// 패킷을 수신 받고 메일박스에 메일을 추가한다.
	/// </summary>
	internal void AddMailItem(long nPostIdx, long nItemIdx, string strSubject, string strContents ,string strIcon)
	{
		GameObject item;
		// Reuses the first pooled row when one exists, otherwise instantiates a new one from the
		// prefab.
		if(pool.transform.childCount == 0) {
			item = GameObject.Instantiate(prefab) as GameObject;
		} else {
			item = pool.transform.GetChild(0).gameObject;
			item.gameObject.SetActive(true);
		}
		item.GetComponent<MailItem>().Set(nPostIdx, nItemIdx, strSubject, strContents, strIcon);
		item.transform.SetParent(transform);
		// Scale is reset because SetParent keeps the world transform by default, which can leave
		// the row scaled.
		item.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

		m_MailItemList.Add(item);
		SetMailCount();
	}

	internal void SetMailCount()
	{
		m_TextMailCount.text = m_MailItemList.Count.ToString();
	}

	internal void RemoveItem(long nPostIdx)
	{
		GameObject item = m_MailItemList.Find (x => x.GetComponent<MailItem>().m_nPostIdx == nPostIdx);
		// An unknown post index changes nothing, but the count label is still refreshed.
		if(item != null) {
			item.transform.SetParent(pool.transform);
			item.gameObject.SetActive(false);
			m_MailItemList.Remove (item);
		}
		SetMailCount();
	}

	/// <summary>
	/// 메일 박스를 연다.
	/// </summary>
	internal void OpenMailBox()
	{
		Reset();
		SocketManager.SendPacket(COMM_MSG.CSR_CP_POST_LIST);
		LoadingCircleManager.instance.AddWait("POST_LIST");
	}
}
