/*
 * Builds the character list: on Start, each entry of CharacterInfoList becomes an item spawned
 * under the content object and appended to m_character. ChangeCharacter takes a position in that
 * list and hands that item's character to CharacterBagManager.instance. RemoveItem drops an item
 * by its nItemIdx.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterUIManager : MonoBehaviour
{
    [SerializeField]
    GameObject m_objContentForCharacter = null;

    [SerializeField]
    GameObject m_prefabCharacterItem = null;

    [SerializeField]
    CharacterBagManager m_BagManager = null;

    [SerializeField]
    GameObject m_ImageEquip = null;

    /// <summary>
    /// Spawned items in creation order; ChangeCharacter indexes it by position.
    /// </summary>
    private List<GameObject> m_character = new List<GameObject>();

    void Start()
    {
        UpdateList();
    }

    private void UpdateList()
    {
        if (m_instance)
        {
            if (m_character == null)
                m_character = new List<GameObject>();
        }

        // Clear only drops the references, so items spawned earlier stay under the content object.
        m_character.Clear();

        foreach (CharacterInfo item in CharacterInfoList)
        {
            GameObject objNew = Instantiate(m_prefabCharacterItem);
            CharacterItem newCharacterItem = objNew.GetComponent<CharacterItem>();
            newCharacterItem.Set(item);
            // The item's sibling index matches its m_character position only while the content
            // object holds just these items, in this order.
            objNew.transform.SetParent(m_objContentForCharacter.transform);
            m_character.Add(objNew);


            if (item.nItemIdx == LoginInfo.nCharIdx)
            {
                // Selects the character the player currently uses. Its sibling index is passed on
                // as the index into m_character.
                ChangeCharacter(objNew.transform.GetSiblingIndex());
            }
        }
    }

    public void ChangeCharacter(int n)
    {
        if (m_objContentForCharacter != null)
        {
            m_objContentForCharacter.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();

            // n indexes m_character, so it must be within 0..Count-1.
            CharacterBagManager.instance.Set(m_character[n].GetComponent<CharacterItem>().m_charcter);
        }
    }

    internal void RemoveItem(int n)
    {
        foreach (GameObject item in m_character)
        {
            CharacterItem itemSkin = item.GetComponent<CharacterItem>();

            // Here n is a character id (nItemIdx), not a list position as in ChangeCharacter; only
            // the first match is removed.
            if (itemSkin.m_charcter.nItemIdx == n)
            {
                // Break right after removing, because changing the list further would invalidate
                // the foreach enumerator.
                m_character.Remove(item);
                Destroy(item);
                break;
            }
        }
    }
}
