/*
 * Keeps the lobby's list of room entries in step with field packets from the server, and filters
 * which entries show. RecvFieldPacket only queues a packet. Update then hands one queued packet
 * per frame to PacketProsess, and nothing more is dequeued while the field-list coroutine runs, so
 * later add, change, playing and delete packets are applied after the list, in arrival order. Room
 * entries are GameObjects holding a RoomItem, tracked in m_RoomList and found by channel and
 * number. AddRoom takes entries from the pool object's children or clones the prefab, RemoveRoom
 * and Reset park them back under pool, and ChangeChannel hides entries by moving them under
 * tempChannel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChannelManager : MonoBehaviour
{
    private const string TAG = "ChannelManager";

    /// <summary>
    /// Every live room entry, in the order added. Hidden entries stay in this list while parented
    /// under tempChannel, so lookups, filters and GetBotRoom still see them.
    /// </summary>
    private List<GameObject> m_RoomList;

    /// <summary>
    /// Template that AddRoom clones when pool has no spare child.
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// Parking parent for unused entries; AddRoom reuses its first child before cloning prefab.
    /// </summary>
    public GameObject pool;
    /// <summary>
    /// Parent that holds the entries ChangeChannel filters out of view.
    /// </summary>
    public GameObject tempChannel;




    private static ChannelManager m_instance;

    public static ChannelManager instance
    {
        get
        {
            // Unity's object bool test treats a destroyed instance as false, so the lookup by type
            // is repeated in that case as well as on first use.
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(ChannelManager)) as ChannelManager;
            }
            return m_instance;
        }
    }
    private enum E_VIEW_TYPE
    {
        ALL,
        CHOBO,
        GOSU,
    }

    /// <summary>
    /// Starts at ALL, the enum's zero value, until a filter button is clicked.
    /// </summary>
    private E_VIEW_TYPE m_eViewType;

    public void Awake()
    {
        m_RoomList = new List<GameObject>();
    }

    internal void Reset()
    {
        // Entries hidden under tempChannel are first brought back under this object, so the loop
        // below sends them to the pool too.
        foreach (var item in m_RoomList) item.transform.SetParent(transform);
        m_RoomList.Clear();
        // Each pass moves child 0 away, so the count drops by one each time until every child,
        // listed or not, sits under pool at its position.
        while (transform.childCount>0)
        {
            Transform tr = transform.GetChild(0);
            tr.SetParent(pool.transform);
            tr.transform.position = pool.transform.position;
        }
    }

    public void OnClickAll()
    {
        m_eViewType = E_VIEW_TYPE.ALL;
        ChangeChannel();
    }

    public void OnClickChobo()
    {
        m_eViewType = E_VIEW_TYPE.CHOBO;
        ChangeChannel();
    }

    public void OnClickGosu()
    {
        m_eViewType = E_VIEW_TYPE.GOSU;
        ChangeChannel();
    }

    /// <summary>
    /// Walks every entry and re-parents it by the current view type: ALL shows everything, CHOBO
    /// hides channels above 3, and GOSU hides channels 3 and below. For example, a room on channel
    /// 2 stays under this object in CHOBO but moves to tempChannel's position in GOSU.
    /// </summary>
    private void ChangeChannel()
    {
        foreach (var item in m_RoomList)
        {
            RoomInfo roomInfo = item.GetComponent<RoomItem>().m_RoomInfo;
            switch (m_eViewType)
            {
                case E_VIEW_TYPE.ALL:
                    item.transform.SetParent(transform);
                    break;
                case E_VIEW_TYPE.CHOBO:
                    if (roomInfo.nChannel > 3)
                    {
                        item.transform.SetParent(tempChannel.transform);
                        item.transform.position = tempChannel.transform.position;
                    }
                    else
                    {
                        item.transform.SetParent(transform);
                    }
                    break;
                case E_VIEW_TYPE.GOSU:
                    if (roomInfo.nChannel <= 3)
                    {
                        item.transform.SetParent(tempChannel.transform);
                        item.transform.position = tempChannel.transform.position;
                    }
                    else
                    {
                        item.transform.SetParent(transform);
                    }
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// A room already listed under the same channel and number is updated in place rather than
    /// added twice.
    /// </summary>
    internal void AddRoom(RoomInfo roomInfo)
    {
        GameObject item = FindRoom(roomInfo.nChannel, roomInfo.nNumber);

        if (item != null)
        {
            item.GetComponent<RoomItem>().SetRoomInfo(roomInfo);

            return;
        }

        // Slot 가져오기
        if (pool.transform.childCount == 0)
        {
            // No spare entry is parked, so a new one is cloned from prefab.
            item = Instantiate(prefab) as GameObject;
        }
        else
        {
            // Reuses the first parked entry; re-parenting it below removes it from pool's
            // children, so the next call gets a different one.
            item = pool.transform.GetChild(0).gameObject;
        }

        item.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = true;
        item.GetComponent<RoomItem>().SetRoomInfo(roomInfo);
        item.transform.SetParent(transform);
        // SetParent keeps the world transform by default, so local scale is set back to 1 to undo
        // any scaling carried over from the old parent.
        item.transform.localScale = new Vector3(1f, 1f, 1f);

        m_RoomList.Add(item);


        // Names the object after its key, e.g. channel 2 room 15 becomes "Room2-15".
        item.name = "Room" + roomInfo.nChannel.ToString() + "-" + roomInfo.nNumber.ToString();


        switch (m_eViewType)
        {
            case E_VIEW_TYPE.ALL:
                break;
            case E_VIEW_TYPE.CHOBO:
                if (roomInfo.nChannel > 3)
                {

                }
                break;
            case E_VIEW_TYPE.GOSU:
                if (roomInfo.nChannel <= 3)
                {

                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unknown rooms are ignored. A found entry leaves the list and is parked under pool, where the
    /// next AddRoom can reuse it.
    /// </summary>
    internal void RemoveRoom(byte nChannel, short Fieldnumber)
    {
        GameObject item = FindRoom(nChannel, Fieldnumber);

        if (item == null) return;

        m_RoomList.Remove(item);

        item.transform.position = pool.transform.position;
        item.transform.SetParent(pool.transform);
    }

    /// <summary>
    /// Linear search that returns the first entry whose RoomInfo matches both channel and number,
    /// or null.
    /// </summary>
    private GameObject FindRoom(byte channel, short number)
    {
        foreach (GameObject item in m_RoomList)
        {
            RoomInfo roomInfo = item.GetComponent<RoomItem>().m_RoomInfo;
            if (roomInfo.nChannel == channel && roomInfo.nNumber == number)
            {
                return item;
            }
        }


        return null;
    }

    /// <summary>
    /// Reads and discards the five user fields in the same order the user loops read them (string,
    /// long, short, short, string), which keeps the read position aligned when a user index is out
    /// of range.
    /// </summary>
    private static void SkipUserInfo(Packet packet)
    {
        packet.GetString();
        packet.GetLong();
        packet.GetShort();
        packet.GetShort();
        packet.GetString();
    }

    /// <summary>
    /// Only queues the packet; it is handled later from Update.
    /// </summary>
    internal void RecvFieldPacket(Packet packet)
    {
        m_PacketQ.Enqueue(packet);
    }

    Queue<Packet> m_PacketQ = new Queue<Packet>();
    public void Update()
    {
        // Handles at most one packet per frame, and none while m_Coroutine is set by a running
        // field-list coroutine; RecvFieldList clears it when done.
        if (m_PacketQ.Count > 0)
        {
            if (m_Coroutine == null) PacketProsess(m_PacketQ.Dequeue());
        }
    }

    /// <summary>
    /// Set only for the field-list coroutine; a non-null value means a list is still being applied.
    /// </summary>
    private IEnumerator m_Coroutine;
    private void PacketProsess(Packet packet)
    {
        // Dispatches on the header ID and drops unknown IDs. Only the list case runs over several
        // frames; the rest finish within this call.
        switch ((COMM_MSG)packet.m_Header.m_nID)
        {
            case COMM_MSG.SCA_LP_FIELD_LIST:        //방 목록
                m_Coroutine = RecvFieldList(packet);
                StartCoroutine(m_Coroutine);
                break;
            case COMM_MSG.SCN_LP_ADD_FIELD:         //방 추가
                RecvAddField(packet);
                break;
            case COMM_MSG.SCN_LP_MOD_FIELD:         //방 정보 변경
                RecvModField(packet);
                break;
            case COMM_MSG.SCN_LP_MODE_PLAYING_FIELD://방 게임 시작 상태 변경
                RecvModPlayingField(packet);
                break;
            case COMM_MSG.SCN_LP_DEL_FIELD:         //방 삭제
                RecvDelField(packet);
                break;
            default:
                break;
        }
    }
    // 방삭제
    private void RecvDelField(Packet packet)
    {
        // Delete, playing and change packets are ignored unless the view state is MULTI_GAME, and
        // their payload is not read in that case.
        if (StateManager.instance.ViewState != E_VIEW_STATE.MULTI_GAME) return;
        byte CH = packet.GetByte();
        // A channel byte followed by a room number short identifies the room, the same key
        // FindRoom matches.
        short NO = packet.GetShort();

        RemoveRoom(CH, NO);
    }

    // 방 게임 시작 상태 변경
    private void RecvModPlayingField(Packet packet)
    {
        if (StateManager.instance.ViewState != E_VIEW_STATE.MULTI_GAME) return;
        byte CH = packet.GetByte();
        short NO = packet.GetShort();

        GameObject item = FindRoom(CH, NO);

        // The playing flag is read only for a listed room; for an unknown room the rest of the
        // packet is left unread.
        if (item == null) return;

        RoomItem roomItem = item.GetComponent<RoomItem>();
        roomItem.m_RoomInfo.bIsPlaying = packet.GetBoolean();

        roomItem.UpdateUI();
    }

    // 방 정보 변경
    private void RecvModField(Packet packet)
    {
        if (StateManager.instance.ViewState != E_VIEW_STATE.MULTI_GAME) return;
        byte CH = packet.GetByte();
        short NO = packet.GetShort();

        GameObject item = FindRoom(CH, NO);

        // A change for a room not yet listed creates that room. After channel and number the
        // layout is: playing flag, user count, then for each user an index byte plus ID, credit,
        // level, sex and photo URL, and finally the base credit.
        if (item == null)
        {
            RoomInfo roomInfo = new RoomInfo();

            // 기본정보 읽기
            roomInfo.nChannel = CH;
            roomInfo.nNumber = NO;
            roomInfo.bIsPlaying = packet.GetBoolean();
            roomInfo.nUserCount = packet.GetShort();

            // A new room reported with no users is not added, and nothing more is read.
            if (roomInfo.nUserCount == 0) return;

            // All user slots are cleared first, so only the users in this packet remain.
            for (byte i = 0; i < roomInfo.user.Length; i++) roomInfo.user[i].Reset();
            for (int i = 0; i < roomInfo.nUserCount; i++)
            {
                byte user_index = packet.GetByte();
                GD.LOG(TAG, "nIndex : " + user_index);
                // An index past the slot array is skipped, but its fields are still consumed.
                if (user_index >= roomInfo.user.Length)
                {
                    SkipUserInfo(packet);
                    continue;
                }
                roomInfo.user[user_index].nIndex = user_index;
                roomInfo.user[user_index].sID = packet.GetString();
                roomInfo.user[user_index].nCredit = packet.GetLong();
                roomInfo.user[user_index].nLevel = packet.GetShort();
                roomInfo.user[user_index].nSex = packet.GetShort();
                roomInfo.user[user_index].strPhotoUrl = packet.GetString();
            }
            // 기본금
            long nBase = packet.GetLong();
            // A base credit of 0 leaves lBaseCredit at the value it already had.
            if (nBase != 0) roomInfo.lBaseCredit = nBase;

            GD.LOG(TAG, roomInfo.GetInfoString());

            if (instance != null) instance.AddRoom(roomInfo);
        }
        else
        {
            // For a listed room the same layout is applied to its current RoomInfo and the entry
            // redraws. Here a user count of 0 still goes through and clears every slot.
            RoomItem roomItem = item.GetComponent<RoomItem>();
            RoomInfo roomInfo = roomItem.m_RoomInfo;

            // 기본정보 읽기
            roomInfo.nChannel = CH;
            roomInfo.nNumber = NO;
            roomInfo.bIsPlaying = packet.GetBoolean();
            roomInfo.nUserCount = packet.GetShort();

            for (byte i = 0; i < roomInfo.user.Length; i++) roomInfo.user[i].Reset();
            for (int i = 0; i < roomInfo.nUserCount; i++)
            {
                byte user_index = packet.GetByte();
                GD.LOG(TAG, "nIndex : " + user_index);
                if (user_index >= roomInfo.user.Length)
                {
                    SkipUserInfo(packet);
                    continue;
                }
                roomInfo.user[user_index].nIndex = user_index;
                roomInfo.user[user_index].sID = packet.GetString();
                roomInfo.user[user_index].nCredit = packet.GetLong();
                roomInfo.user[user_index].nLevel = packet.GetShort();
                roomInfo.user[user_index].nSex = packet.GetShort();
                roomInfo.user[user_index].strPhotoUrl = packet.GetString();
            }

            // 기본금
            long nBase = packet.GetLong();
            if (nBase != 0) roomInfo.lBaseCredit = nBase;

            GD.LOG(TAG, roomInfo.GetInfoString());


            roomItem.UpdateUI();
        }
    }

    // 방 추가
    private void RecvAddField(Packet packet)
    {
        if (StateManager.instance.ViewState != E_VIEW_STATE.MULTI_GAME) return;
        RoomInfo roomInfo = new RoomInfo();
        // 기본정보 읽기
        roomInfo.nChannel = packet.GetByte();
        // The add layout differs from the change layout: channel, base credit, number, title, max
        // users, playing, lock and user count, then the users, with no trailing base credit.
        roomInfo.lBaseCredit = packet.GetLong();
        roomInfo.nNumber = packet.GetShort();
        roomInfo.strTitle = packet.GetString();
        roomInfo.nMaxUsers = packet.GetShort();
        roomInfo.bIsPlaying = packet.GetBoolean();
        roomInfo.bLock = packet.GetBoolean();

        roomInfo.nUserCount = packet.GetShort();

        for (byte i = 0; i < roomInfo.user.Length; i++) roomInfo.user[i].Reset();
        for (int i = 0; i < roomInfo.nUserCount; i++)
        {
            byte user_index = packet.GetByte();
            if (user_index >= roomInfo.user.Length)
            {
                SkipUserInfo(packet);
                continue;
            }
            roomInfo.user[user_index].nIndex = user_index;
            roomInfo.user[user_index].sID = packet.GetString();
            roomInfo.user[user_index].nCredit = packet.GetLong();
            roomInfo.user[user_index].nLevel = packet.GetShort();
            roomInfo.user[user_index].nSex = packet.GetShort();
            roomInfo.user[user_index].strPhotoUrl = packet.GetString();
        }

        GD.LOG(TAG, roomInfo.GetInfoString());

        // Goes through AddRoom, so an add for a room that is already listed only refreshes it.
        if (instance != null) instance.AddRoom(roomInfo);
    }



    /// <summary>
    /// Applies a room list, one room per frame. Each room carries channel, base credit, number,
    /// playing flag and user count, and each user carries only an index byte and a photo URL. The
    /// URL is read before the index check, so out-of-range users are skipped without losing the
    /// read position.
    /// </summary>
    internal IEnumerator RecvFieldList(Packet packet)
    {
        short FieldCount = packet.GetShort();
        GD.LOG(TAG, " RecvFieldList FieldCount:" + FieldCount);

        for (int i = 0; i < FieldCount; i++)
        {
            RoomInfo roomInfo = new RoomInfo();
            // 기본정보 읽기
            roomInfo.nChannel = packet.GetByte();
            roomInfo.lBaseCredit = packet.GetLong();
            roomInfo.nNumber = packet.GetShort();
            roomInfo.bIsPlaying = packet.GetBoolean();
            roomInfo.nUserCount = packet.GetShort();

            for (byte j = 0; j < roomInfo.user.Length; j++) roomInfo.user[j].Reset();
            for (int j = 0; j < roomInfo.nUserCount; j++)
            {
                byte user_index = packet.GetByte();
                string strPhotoUrl = packet.GetString();
                if (user_index >= roomInfo.user.Length) continue;
                roomInfo.user[user_index].nIndex = user_index;
                roomInfo.user[user_index].strPhotoUrl = strPhotoUrl;

                GD.LOG(TAG, roomInfo.user[user_index].GetInfoString());
            }
            GD.LOG(TAG, roomInfo.GetInfoString());

            // Not gated on view state, unlike the single-room handlers.
            instance.AddRoom(roomInfo);
            yield return null;
        }


        // A count of 20 or more requests another list with COMMON_PACKET set to true; RequestList
        // sends the same request with false.
        if (FieldCount >= 20)
        {
            COMMON_PACKET.Set(true);
            SocketManager.SendPacket(COMM_MSG.CSR_LP_FIELD_LIST);
        }


        // Clearing this lets Update dequeue the next packet, including any further list reply.
        m_Coroutine = null;
    }




    /// <summary>
    /// Parks every entry back in pool before asking for a fresh list.
    /// </summary>
    internal void RequestList()
    {
        Reset();
        COMMON_PACKET.Set(false);
        SocketManager.SendPacket(COMM_MSG.CSR_LP_FIELD_LIST);
    }

    /// <summary>
    /// Returns the first room in list order that is not playing, is on channel 2 or 3 and has 1 or
    /// 2 users, or null if none matches.
    /// </summary>
    internal RoomItem GetBotRoom()
    {
        foreach (var item in m_RoomList)
        {
            RoomItem roomItem = item.GetComponent<RoomItem>();
            if (roomItem.m_RoomInfo.bIsPlaying == false)
            {
                if (roomItem.m_RoomInfo.nChannel == 2 || roomItem.m_RoomInfo.nChannel == 3)
                {
                    if (roomItem.m_RoomInfo.nUserCount == 1 || roomItem.m_RoomInfo.nUserCount == 2)
                    {
                        return roomItem;
                    }
                }
            }
        }
        return null;
    }
}
