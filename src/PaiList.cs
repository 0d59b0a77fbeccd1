using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// An ordered list of tiles: the deck, a hand, the played tiles or a selection. Contains, IndexOf
/// and Remove go by value (Pai.Equals), so a copy of a tile finds the list's own one.
/// </summary>
public class PaiList : List<Pai>
{
    private static string TAG = "PaiList";

    /// <summary>
    /// The scene object that holds this list's pieces; null for a working list.
    /// </summary>
    protected GameObject m_Owner;

    public PaiList(GameObject owner)
    {
        m_Owner = owner;
    }

    /// <summary>
    /// Removes each tile of the list, e.g. a played combination from the tiles still in play.
    /// </summary>
    public void Remove(PaiList paiList)
    {
        foreach (Pai pai in paiList)
        {
            Remove(pai);
        }
    }

    public bool ContainsPai(int number, E_MUNI muni)
    {
        return Contains(new Pai(number, muni, false));
    }

    /// <summary>
    /// This list's own tile equal to pai (the one that carries the piece), or null.
    /// </summary>
    public Pai Get(Pai pai)
    {
        int index = IndexOf(pai);
        if (index < 0) return null;
        return this[index];
    }

    /// <summary>
    /// The tile of that number in the weakest suit held, or null. The AI's scans may ask for 14
    /// and 15, meaning 1 and 2.
    /// </summary>
    public Pai GetLowPai(int number)
    {
        if (number > 13) number -= 13;
        Pai low = null;
        foreach (Pai pai in this)
        {
            if (pai.m_nNumber == number && (low == null || pai.m_eMuni > low.m_eMuni))
            {
                low = pai;
            }
        }
        return low;
    }

    /// <summary>
    /// The tile of that number in the strongest suit held, or null (14 and 15 mean 1 and 2).
    /// </summary>
    public Pai GetHighPai(int number)
    {
        if (number > 13) number -= 13;
        Pai high = null;
        foreach (Pai pai in this)
        {
            if (pai.m_nNumber == number && (high == null || pai.m_eMuni < high.m_eMuni))
            {
                high = pai;
            }
        }
        return high;
    }

    /// <summary>
    /// Strongest first: [0] is the strongest tile, [Count - 1] the weakest.
    /// </summary>
    public void SortPaiByStrong()
    {
        Sort(delegate(Pai a, Pai b) { return Pai.CompareByStrong(b, a); });
    }

    /// <summary>
    /// Display order: weakest first, 3 up to 13, then 1 and 2.
    /// </summary>
    public void SortPaiByNumber()
    {
        Sort(delegate(Pai a, Pai b) { return Pai.CompareByStrong(a, b); });
    }

    /// <summary>
    /// Display order by suit, CLOUD to SUN, each suit weakest first.
    /// </summary>
    public void SortPaiByMuni()
    {
        Sort(delegate(Pai a, Pai b)
        {
            if (a.m_eMuni != b.m_eMuni) return b.m_eMuni.CompareTo(a.m_eMuni);
            return Pai.CompareByStrong(a, b);
        });
    }

    /// <summary>
    /// A working copy with the same tiles in the same order, so a search can sort it freely.
    /// </summary>
    public PaiList CopyTo()
    {
        PaiList paiList = new PaiList(null);
        paiList.AddRange(this);
        return paiList;
    }

    public virtual void LogInfo()
    {
        GD.LOG(TAG, GetInfo());
    }

    protected string GetInfo()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(Count).Append(" [");
        for (int i = 0; i < Count; i++)
        {
            if (i > 0) sb.Append(", ");
            sb.Append(this[i].GetInfo());
        }
        return sb.Append("]").ToString();
    }

    /// <summary>
    /// Moves from's own tile equal to pai over to the end of to.
    /// </summary>
    public static void MovePai(PaiList from, PaiList to, Pai pai)
    {
        Pai real = from.Get(pai);
        from.Remove(real);
        to.Add(real);
    }
}
