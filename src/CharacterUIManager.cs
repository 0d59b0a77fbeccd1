/*
 * Runs the character screen's item grid and switches it among bag, intensify and promotion modes.
 * Each mode has its own side panel, column count and rules for which items are shown or disabled.
 * Items come from server packets: a list load rebuilds the grid over several frames, and single
 * adds, removals, equips and upgrades patch it in place. Grid objects are recycled through a pool,
 * and ComparerCharcter keeps the grid in display order as items are inserted. Item clicks go to
 * the manager of the current mode, and mode switches are ignored while a list load runs.
 */
using UnityEngine;
using System.Collections;


using System.Text;
using System.Collections.Generic;


public partial class CharacterUIManager : MonoBehaviour {

    /// <summary>
    /// Grid modes. MAX means no mode has been entered yet.
    /// </summary>
    enum State
    {
        BAG = 0,

        INTENSIFY,

        PROMOTION,

        MAX
    }

    /// <summary>
    /// Starts at MAX so the equality check does not skip the first SetState(BAG).
    /// </summary>
    State m_State = State.MAX;

    /// <summary>
    /// Data for each character received since the last list load, kept beside CharacterObjList.
    /// RemoveItem removes entries from both lists.
    /// </summary>
    private List<CharacterInfo> CharacterInfoList = null;

    /// <summary>
    /// Grid objects added since the last Reset. RemoveItem uses it to find an item's object by item
    /// index.
    /// </summary>
    private List<GameObject> CharacterObjList = null;

    public GameObject prefab;
    
    /// <summary>
    /// Parent that holds inactive grid items. Items return here on reset or removal, and
    /// AddCharacterItem reuses them before cloning prefab.
    /// </summary>
    public GameObject pool;

    GameObject objCharacterBag;

    GameObject objCharacterIntensify;

    GameObject objCharacterPromotion;

    GameObject objPromotionPopup;

    GameObject objContent;

    /// <summary>
    /// Layout element of the right panel. Its preferred width is set per mode to fit the column
    /// count.
    /// </summary>
    UnityEngine.UI.LayoutElement element;

    /// <summary>
    /// Holds the running list-load coroutine. A non-null value blocks SetState from switching
    /// modes.
    /// </summary>
    IEnumerator m_ListCoroutine = null;

    IEnumerator m_ResetCoroutine = null;

    static CharacterUIManager m_instance;
    public static CharacterUIManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = (CharacterUIManager)FindObjectOfType(typeof(CharacterUIManager));
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Creates the lists and caches panels by fixed child paths, which must match the scene
    /// hierarchy.
    /// </summary>
    void Awake()
    {
        CharacterInfoList = new List<CharacterInfo>();
        CharacterObjList = new List<GameObject>();
        element = transform.FindChild("Panel_CharacterMain")
                                .FindChild("Panel_Right")
                                .GetComponent<UnityEngine.UI.LayoutElement>();

        objContent = transform.FindChild("Panel_CharacterMain")
            .FindChild("Panel_Right")
            .FindChild("Content").gameObject;

        objCharacterBag = transform.FindChild("Panel_CharacterMain")
            .FindChild("Panel_CharacterBag").gameObject;

        objCharacterIntensify = transform.FindChild("Panel_CharacterMain")
            .FindChild("Panel_CharacterIntensify").gameObject;

        objCharacterPromotion = transform.FindChild("Panel_CharacterMain")
            .FindChild("Panel_CharacterPromotion").gameObject;

        objPromotionPopup = transform.FindChild("Panel_PromotionPopup").gameObject;
    }

    /// <summary>
    /// Enters bag mode first, then requests the character list from the server.
    /// </summary>
    internal void OpenCharacter()
    {
        SetState(State.BAG);

        SocketManager.SendPacket(COMM_MSG.CSR_CP_CHARACTER_LIST);
    }

    /// <summary>
    /// A request is ignored, not queued, when the mode is already active or a list load is running.
    /// Bag mode uses 5 columns at width 1060; intensify and promotion use 3 columns at 640. Each
    /// case calls its side manager's Init and then reapplies that mode's visibility rules to the
    /// grid.
    /// </summary>
    void SetState(State state)
    {
        if (m_State == state)
            return;

        if (m_ListCoroutine != null)
            return;

        m_State = state;

        switch (m_State)
        { 
            case State.BAG:
                {
                    objCharacterBag.SetActive(true);
                    objCharacterIntensify.SetActive(false);
                    objCharacterPromotion.SetActive(false);
                    objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount = 5;
                    element.preferredWidth = 1060;
                    CharacterBagManager.instance.Init();

                    ResetDisable();
                }
                break;
            case State.INTENSIFY:
                {
                    objCharacterBag.SetActive(false);
                    objCharacterIntensify.SetActive(true);
                    objCharacterPromotion.SetActive(false);
                    objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount = 3;
                    element.preferredWidth = 640;
                    CharacterIntensifyManager.instance.Init();

                    ResetDisableIntensify(true);
                    
                }
                break;

            case State.PROMOTION:
                {
                    objCharacterBag.SetActive(false);
                    objCharacterIntensify.SetActive(false);
                    objCharacterPromotion.SetActive(true);
                    objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount = 3;
                    element.preferredWidth = 640;
                    CharacterPromotionManager.instance.Init();
                    SetActiveItemPromotion();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Promotion rules: only level-10 items stay visible. Among them, the equipped character and
    /// any whose nItemClass already equals nMaxClass are shown disabled. Each item is re-enabled
    /// first so that rules from the previous mode do not remain.
    /// </summary>
    public void SetActiveItemPromotion()
    {
        if (objContent != null)
        {
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                item.setDisable(false);
                item.gameObject.SetActive(item.m_charcter.nLv == 10);

                if (item.m_charcter.nItemIdx == LoginInfo.nCharIdx)
                    item.setDisable(true);

                // 진화는 되지만 2성... 
                if (item.m_charcter.nMaxClass == item.m_charcter.nItemClass)
                    item.setDisable(true);
            }
        }
    }

    /// <summary>
    /// Shows every item. With b true, level-10 items are disabled and the rest enabled; with b
    /// false, all are enabled. Children without a CharacterItem are skipped.
    /// </summary>
    internal void ResetDisableIntensify(bool b)
    {
        if (objContent != null)
        {
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();

                if (item != null)
                {
                    item.gameObject.SetActive(true);
                    if (b && item.m_charcter.nLv == 10)
                    {
                        item.setDisable(true);
                    }
                    else
                        item.setDisable(false);
                }
            }
        }
    }

    /// <summary>
    /// Bag rules: every item is visible and enabled.
    /// </summary>
    void ResetDisable()
    {
        if (objContent != null)
        {
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                item.gameObject.SetActive(true);
                item.setDisable(false);
            }
        }
    }

    public void OnClickBag()
    {
        SetState(State.BAG);
    }

    public void OnClickIntensify()
    {
        SetState(State.INTENSIFY);
    }

    public void OnClickPromotion()
    {
        SetState(State.PROMOTION);
    }

    /// <summary>
    /// Takes the first pooled object or clones the prefab, binds the data and parents the object to
    /// the grid. The scale reset is needed because SetParent keeps the world transform by default,
    /// which can leave a local scale other than 1.
    /// </summary>
    internal void AddCharacterItem(CharacterInfo character)
    {
        CharacterInfoList.Add(character);

        GameObject obj = null;

        if (pool.transform.childCount == 0)
        {
            obj = Instantiate(prefab);
            obj.transform.position = prefab.transform.position;
        }
        else 
        {
            obj = pool.transform.GetChild(0).gameObject;
            obj.gameObject.SetActive(true);
         }

        obj.GetComponent<CharacterItem>().Set(character);
        
        obj.transform.SetParent(objContent.transform);
        obj.transform.localScale = new Vector3(1, 1, 1);

        CharacterObjList.Add(obj);

        // Inserts into an already ordered grid. The new item is the last child, so it is compared
        // with each earlier child and moved in front of the first one it outranks. If it outranks
        // none, it stays last, and it also stays behind equal items. Example: with unequipped
        // items of classes 3, 2, 1, a new class-2 item of higher level than the existing one lands
        // at index 1.
        for (int i = 0; i < objContent.transform.childCount - 1; i++)
        {
            GameObject compareObj = objContent.transform.GetChild(i).gameObject;
            if (ComparerCharcter(obj.GetComponent<CharacterItem>(), compareObj.GetComponent<CharacterItem>()) > 0)
            {
                obj.transform.SetSiblingIndex(i);
                break;
            }
        }

        // In promotion mode, a new item is shown only if it is level 10.
        if (m_State == State.PROMOTION)
        {
            obj.SetActive(obj.GetComponent<CharacterItem>().m_charcter.nLv == 10);
        }
    }

    /// <summary>
    /// Returns a positive value when c1 belongs ahead of c2. The keys, in order: equipped first,
    /// then higher nItemClass, higher nLv, higher nMaxClass and higher nExp, and finally
    /// string.Compare on the names, where the later-sorting name goes first. Example: unequipped
    /// class-3 items at levels 7 and 5 give 1, so level 7 goes first.
    /// </summary>
    int ComparerCharcter(CharacterItem c1, CharacterItem c2)
    {
        
        if (c1.m_bEquip == true && c2.m_bEquip == false)
        {
            return 1;
        }

        if (c1.m_bEquip == false && c2.m_bEquip == true)
        {
            return -1;
        }
        
        if (c1.m_charcter.nItemClass > c2.m_charcter.nItemClass)
            return 1;
        else if (c1.m_charcter.nItemClass < c2.m_charcter.nItemClass)
            return -1;

        if (c1.m_charcter.nLv > c2.m_charcter.nLv)
            return 1;
        else if (c1.m_charcter.nLv < c2.m_charcter.nLv)
            return -1;

        if (c1.m_charcter.nMaxClass > c2.m_charcter.nMaxClass)
            return 1;
        else if (c1.m_charcter.nMaxClass < c2.m_charcter.nMaxClass)
            return -1;

        if (c1.m_charcter.nExp > c2.m_charcter.nExp)
            return 1;
        else if (c1.m_charcter.nExp < c2.m_charcter.nExp)
            return -1;

        return string.Compare(c1.m_charcter.strItemName, c2.m_charcter.strItemName);
         
    }

    internal void SetError(short nResult)
    {
       
    }

    /// <summary>
    /// Clears the stored data and returns every grid object to the pool.
    /// </summary>
    internal void ResetCharacterItem()
    {
        CharacterInfoList.Clear();
        Reset();
    }

    /// <summary>
    /// Always takes child 0, because SetParent removes it from the grid and shrinks childCount
    /// until the loop ends. CharacterInfoList is not touched here.
    /// </summary>
    internal void Reset()
    {
        CharacterObjList.Clear();

        if (objContent != null)
        {
            while (objContent.transform.childCount > 0)
            {
                Transform obj = objContent.transform.GetChild(0);
                obj.gameObject.SetActive(false);
                obj.SetParent(pool.transform);
            }
        }
    }

    /// <summary>
    /// Finds the object and the data by item index. If no object matches, nothing changes, not even
    /// the data list. A matched object is deactivated and kept in the pool for reuse.
    /// </summary>
    internal void RemoveItem(long nItemIdx)
    {
        GameObject obj = CharacterObjList.Find(x => x.GetComponent<CharacterItem>().m_charcter.nItemIdx == nItemIdx);
        CharacterInfo info = CharacterInfoList.Find(x => x.nItemIdx == nItemIdx);

        if (obj != null)
        {
            obj.transform.SetParent(pool.transform);
            obj.gameObject.SetActive(false);
            CharacterObjList.Remove(obj);
            CharacterInfoList.Remove(info);
        }
    }

    /// <summary>
    /// After a list load, bag mode shows the equipped character in the detail panel, or blanks the
    /// panel if no item matches LoginInfo.nCharIdx. Other modes do nothing.
    /// </summary>
    internal void RecvCharacterList()
    {
        // 장착 캐릭터 확인.
        CharacterInfo info = CharacterInfoList.Find(x => x.nItemIdx == LoginInfo.nCharIdx);

        switch (m_State)
        { 
            case State.BAG:
                if (info != null)
                    CharacterBagManager.instance.Set(info);
                else
                    CharacterBagManager.instance.ReSet();
                    break;
            
            default:
                break;
        }
    }

    /// <summary>
    /// Forwards a click on an enabled item to the current mode's manager.
    /// </summary>
    internal void OnClick(CharacterItem characterItem)
    {
        switch (m_State)
        {
            case State.BAG:
                CharacterBagManager.instance.OnClickCharacterItem(characterItem);
                break;
            case State.INTENSIFY:
                CharacterIntensifyManager.instance.OnClickCharacterItem(characterItem);
                break;

            case State.PROMOTION:
                CharacterPromotionManager.instance.OnClickCharacterItem(characterItem);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Forwards a click on a disabled item. Bag mode treats it as a normal click; the other modes
    /// use separate handlers.
    /// </summary>
    internal void OnClickDisable(CharacterItem characterItem)
    {
        switch (m_State)
        {
            case State.BAG:
                CharacterBagManager.instance.OnClickCharacterItem(characterItem);
                break;
            case State.INTENSIFY:
                CharacterIntensifyManager.instance.OnClickDisableCharacterItem(characterItem);
                break;

            case State.PROMOTION:
                CharacterPromotionManager.instance.OnClickDisableCharacterItem(characterItem);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves the newly equipped item to index 0. The item pushed to index 1 is then re-inserted by
    /// the comparer. A single child has nothing to re-insert.
    /// </summary>
    internal void RecvCharacterEquip()
    {
        if (CharacterObjList != null)
        {
            // Calls UpdateEquip on each item in order, up to and including the one matching
            // LoginInfo.nCharIdx, and moves that item to the front. Items after it are not
            // visited.
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                item.UpdateEquip();
                if (item.m_charcter.nItemIdx == LoginInfo.nCharIdx)
                {
                    item.transform.SetSiblingIndex(0);
                    break;
                }

               
            }

            if (objContent.transform.childCount > 1)
            {
                GameObject obj = objContent.transform.GetChild(1).gameObject;
                obj.transform.SetAsLastSibling();

                for (int i = 0; i < objContent.transform.childCount - 1; i++)
                {
                    GameObject compareObj = objContent.transform.GetChild(i).gameObject;
                    if (ComparerCharcter(obj.GetComponent<CharacterItem>(), compareObj.GetComponent<CharacterItem>()) > 0)
                    {
                        obj.transform.SetSiblingIndex(i);
                        break;
                    }


                }
            }

            // 이미지 Rebind 용인데... 이러다 성능저하 걸릴수 있음!
            objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount = 4;
            // Whatever the active mode, the grid ends with 5 columns, the bag count. Briefly using
            // a different value marks the grid layout for a rebuild.
            objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount = 5;
        }
    }



    /// <summary>
    /// Re-sorts one item after its data changed: moves it to the end, then reinserts it by the same
    /// rule as AddCharacterItem. Does nothing if no grid item has that index.
    /// </summary>
    internal void SortCharacterItem(long index)
    {
        if (CharacterObjList != null)
        {
            GameObject targetObj = null;

            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                if (item.m_charcter.nItemIdx == index)
                {
                    targetObj = item.gameObject;
                    break;
                }
            }

            if (targetObj == null)
                return;

            targetObj.transform.SetAsLastSibling();
         
            for (int i = 0; i < objContent.transform.childCount - 1; i++)
            {
                GameObject compareObj = objContent.transform.GetChild(i).gameObject;
                if (ComparerCharcter(targetObj.GetComponent<CharacterItem>(), compareObj.GetComponent<CharacterItem>()) > 0)
                {
                    targetObj.transform.SetSiblingIndex(i);
                    break;
                }
            }

            // 이미지 Rebind 용인데... 이러다 성능저하 걸릴수 있음!
            int constraintCount = objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount;
            objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount = 4;
            // Restores the saved column count after briefly setting 4. With the 3 or 5 columns
            // that SetState uses, the value really changes both times.
            objContent.GetComponent<UnityEngine.UI.GridLayoutGroup>().constraintCount = constraintCount;
        }
    }

    /// <summary>
    /// Re-enables only the first item whose index matches the given character and leaves the others
    /// as they are.
    /// </summary>
    internal void ResetDisable(CharacterInfo characterInfo)
    {
        if (objContent != null)
        {
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                if (item.m_charcter.nItemIdx == characterInfo.nItemIdx)
                {
                    item.setDisable(false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Promotion pick rules: items whose nItemClass differs from the chosen item's are disabled,
    /// and so is the equipped character unless it is the chosen item. Everything else is enabled.
    /// Choosing a class-3 item leaves only class-3 items selectable, minus the equipped one.
    /// </summary>
    internal void DisablePromotion(CharacterItem characterItem)
    {
        if (objContent != null)
        {
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                if (
                    (item.m_charcter.nItemIdx != characterItem.m_charcter.nItemIdx && item.m_charcter.nItemIdx == LoginInfo.nCharIdx)
                ||  item.m_charcter.nItemClass != characterItem.m_charcter.nItemClass
                    )
                {
                    item.setDisable(true);
                }
                else
                    item.setDisable(false);
            }
        }
    }

    /// <summary>
    /// Disables the equipped character unless it is the chosen item. It never re-enables anything.
    /// </summary>
    internal void DisableEquip(CharacterItem characterItem)
    {
        if (objContent != null)
        {
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                if ( (item.m_charcter.nItemIdx != characterItem.m_charcter.nItemIdx && item.m_charcter.nItemIdx == LoginInfo.nCharIdx) )
                {
                    item.setDisable(true);
                }
            }
        }
    }

    /// <summary>
    /// The reads must follow the packet's field order exactly, the same order used for each record
    /// in RecvCharacterListCoroutine. A change in one place needs the same change in the other.
    /// </summary>
    internal void RecvCharacterNew(Packet packet)
    {
        CharacterInfo character = new CharacterInfo();
        character.nItemIdx = packet.GetLong();
        character.nCharIdx = packet.GetInt();
        character.strItemName = packet.GetString();

        character.nItemClass = packet.GetInt();
        character.nLv = packet.GetInt();
        character.nMaxClass = packet.GetInt();

        character.nExp = packet.GetInt();
        character.nExpMax = packet.GetInt();

        character.strAName1 = packet.GetString();
        character.strAName2 = packet.GetString();
        character.strAName3 = packet.GetString();

        character.nAbility1 = packet.GetLong();
        character.nAbility2 = packet.GetLong();
        character.nAbility3 = packet.GetLong();

        character.nGrow1 = packet.GetLong();
        character.nGrow2 = packet.GetLong();
        character.nGrow3 = packet.GetLong();

        character.strIconName = packet.GetString();

        character.nGrow1Step = packet.GetInt();
        character.nGrow2Step = packet.GetInt();
        character.nGrow3Step = packet.GetInt();

        character.nAbilityType1 = packet.GetInt();
        character.nAbilityType2 = packet.GetInt();
        character.nAbilityType3 = packet.GetInt();

        CharacterUIManager.instance.AddCharacterItem(character);
    }

    /// <summary>
    /// Stops every coroutine on this component, including an earlier load or ResetCoroutine, and
    /// keeps the new enumerator so SetState can tell that a load is running.
    /// </summary>
    internal void RecvCharacterList(Packet packet)
    {
        StopAllCoroutines();
        m_ListCoroutine = RecvCharacterListCoroutine(packet);
        StartCoroutine(m_ListCoroutine);
    }
    /// <summary>
    /// Empties the grid, reads the record count as a short and removes the CHARACTER_LIST loading
    /// wait, then waits one frame before parsing.
    /// </summary>
    internal IEnumerator RecvCharacterListCoroutine(Packet packet)
    {
        instance.ResetCharacterItem();
        short nItemCount = packet.GetShort();

        LoadingCircleManager.instance.RemoveWait("CHARACTER_LIST");

        Reset();

        yield return null;

        for (int i = 0; i < nItemCount; i++)
        {
            CharacterInfo character = new CharacterInfo();
            character.nItemIdx = packet.GetLong();
            character.nCharIdx = packet.GetInt();
            character.strItemName = packet.GetString();

            character.nItemClass = packet.GetInt();
            character.nLv = packet.GetInt();
            character.nMaxClass = packet.GetInt();

            character.nExp = packet.GetInt();
            character.nExpMax = packet.GetInt();

            character.strAName1 = packet.GetString();
            character.strAName2 = packet.GetString();
            character.strAName3 = packet.GetString();

            character.nAbility1 = packet.GetLong();
            character.nAbility2 = packet.GetLong();
            character.nAbility3 = packet.GetLong();

            character.nGrow1 = packet.GetLong();
            character.nGrow2 = packet.GetLong();
            character.nGrow3 = packet.GetLong();

            character.strIconName = packet.GetString();

            character.nGrow1Step = packet.GetInt();
            character.nGrow2Step = packet.GetInt();
            character.nGrow3Step = packet.GetInt();

            character.nAbilityType1 = packet.GetInt();
            character.nAbilityType2 = packet.GetInt();
            character.nAbilityType3 = packet.GetInt();

            instance.AddCharacterItem(character);

            // Yields after every 20th record (i = 19, 39, ...), so 45 records are added over three
            // frames after the first wait.
            if (i % 20 == 19)
                yield return null;

            GD.LOG("", "i : " + i + " - " + character.GetInfoString());
        }

        // The detail panel is updated, and the mode lock released, only after all records are
        // added. If the coroutine is stopped early, whoever stopped it must clear m_ListCoroutine,
        // as CloseCharacter does.
        instance.RecvCharacterList();

        m_ListCoroutine = null;
    }

    /// <summary>
    /// Applies upgrade results to every grid item with the matching index and refreshes its view.
    /// The sort position is not changed.
    /// </summary>
    internal void UpdateCharcter(long itemIdx, int nLv, int nChangeExp, int nExpMax, int nAbility1, int nAbility2, int nAbility3)
    {
        if (objContent != null)
        {
            for (int i = 0; i < objContent.transform.childCount; i++)
            {
                CharacterItem item = objContent.transform.GetChild(i).GetComponent<CharacterItem>();
                if (item.m_charcter.nItemIdx == itemIdx)
                {
                    item.m_charcter.nLv = nLv;
                    item.m_charcter.nExp = nChangeExp;
                    item.m_charcter.nExpMax = nExpMax;
                    item.m_charcter.nAbility1 = nAbility1;
                    item.m_charcter.nAbility2 = nAbility2;
                    item.m_charcter.nAbility3 = nAbility3;
                    item.UpdateUI();
                }
            }
        }
    }

    /// <summary>
    /// Cancels any list load, releases the mode lock and empties the grid over several frames.
    /// CharacterInfoList keeps its contents until the next list load clears it.
    /// </summary>
    internal void CloseCharacter()
    {
        StopAllCoroutines();
        m_ListCoroutine = null;
        StartCoroutine( ResetCoroutine() );
    }

    /// <summary>
    /// Returns one grid item to the pool per frame. It takes child 0 each time because reparenting
    /// removes that child from the grid.
    /// </summary>
    IEnumerator ResetCoroutine()
    {
        CharacterObjList.Clear();

        if (objContent != null)
        {
            while (objContent.transform.childCount > 0)
            {
                Transform obj = objContent.transform.GetChild(0);
                obj.gameObject.SetActive(false);
                obj.SetParent(pool.transform);
                yield return null;
            }
        }
    }

    internal void OpenPromotionPopup()
    {
        objPromotionPopup.SetActive(true);
    }
}
