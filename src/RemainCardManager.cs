/*
 * Animates the cards left in a player's hand on the result screen. Init binds 13 normal card slots
 * and 4 special slots by child name. UpdateUIStart hides all slots and starts PlayAni, which
 * reveals the cards one by one after short delays and writes a running score into the ImageFont
 * the caller passed in.
 */
using UnityEngine;
using System.Collections;

public class RemainCardManager : MonoBehaviour
{
    private ImageFont m_Score;
    private GameObject[] m_Card = new GameObject[13];
    private GameObject[] m_CardTwo = new GameObject[4];

    public Sprite[] m_SpriteTwo = new Sprite[4];

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        for (int i = 0; i < m_Card.Length; i++)
        {
            m_Card[i] = transform.FindChild("Panel_NormalCard").FindChild("Image_Card" + (i + 1)).gameObject;
        }

        for (int i = 0; i < m_CardTwo.Length; i++)
        {
            m_CardTwo[i] = transform.FindChild("Panel_2Card").FindChild("Panel_Two" + (i+1)).gameObject;
        }
    }

    public void Reset()
    {
        foreach (GameObject card in m_Card)
        {
            card.SetActive(false);
        }

        foreach (GameObject card in m_CardTwo)
        {
            card.SetActive(false);
        }
    }

    internal void UpdateUIStart(GamePlayer player, ImageFont score)
    {
        m_Score = score;
        Reset();
        GD.LOG("AAA", "UpdateUIStart");
        StartCoroutine(PlayAni(player));
    }

    public void OnGUI()
    {
    }

    IEnumerator PlayAni(GamePlayer player)
    {
        int PaiCount = player.m_GamePlayerInfo.m_PaiCount;
        int TwoCount = player.m_GamePlayerInfo.m_TwoCount;
        int score = 0;

        // The number of normal cards is m_PaiCount minus m_TwoCount; it must be at most 13, and
        // m_TwoCount at most 4, to stay within the slot arrays.
        for (int i = 0; i < PaiCount - TwoCount; i++)
        {
            yield return new WaitForSeconds(0.06f);
            m_Card[i].SetActive(true);
            m_Card[i].GetComponent<ImageFade>().FadeIn(0.1f);
            score += 1;
            m_Score.SetValue(score);
        }

        for (int i = 0; i < TwoCount; i++)
        {
            yield return new WaitForSeconds(0.12f);
            m_CardTwo[i].SetActive(true);

            // m_Two[i] indexes one of the sprites in m_SpriteTwo, which is created with four
            // entries, so with that size its values must be 0 to 3.
            m_CardTwo[i].transform.FindChild("Image_Two").GetComponent<UnityEngine.UI.Image>().sprite = m_SpriteTwo[(int)player.m_GamePlayerInfo.m_Two[i]];
            m_CardTwo[i].transform.FindChild("Image_Two").GetComponent<ImageFade>().FadeIn(0.2f);

            // Each special card doubles the score again. With 5 normal cards the shown values are
            // (5+1)*2 = 12, then (5+2)*4 = 28; score itself is not updated in this loop.
            int score2 = (score + i + 1) * (int)System.Math.Pow(2, (i + 1));
            m_Score.SetValue(score2);
        }
    }

    internal void SetNet(byte[] nCardIndex)
    {
    }
}
