using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tile: a number 1..13 and a suit. Strength runs 3 < 4 < ... < 13 < 1 < 2 by number, then
/// SUN > MOON > STAR > CLOUD by suit, so the 3 of CLOUD is the weakest tile and the 2 of SUN the
/// strongest. Two tiles are Equal when number and suit match, so a value copy finds the list's own
/// tile (Contains, IndexOf, Remove); == stays a reference test.
/// </summary>
public class Pai
{
    public int m_nNumber;
    public E_MUNI m_eMuni;
    public GameObject m_Piece;

    /// <summary>
    /// Empty tile; the caller sets m_Piece and calls ReSet.
    /// </summary>
    public Pai()
    {
    }

    /// <summary>
    /// With bCreatePiece the tile gets its scene piece, built like LastPaiUIManager.Init and
    /// left transparent until the deal fades it in. Without it the tile is a plain value.
    /// </summary>
    public Pai(int number, E_MUNI muni, bool bCreatePiece = false)
    {
        Set(number, muni);
        if (bCreatePiece)
        {
            GameObject obj = GameObject.Instantiate(GameDealer.instance.GetPieceObj());
            Piece piece = obj.GetComponent<Piece>();
            piece.SetPieceType(GD.g_eTileThema == E_TILE_TYPE.WOOD || GD.g_eTileThema == E_TILE_TYPE.STONE);
            piece.pai = this;
            m_Piece = obj;
            piece.SetTexture(0);
        }
    }

    public Piece GetPiece()
    {
        return m_Piece.GetComponent<Piece>();
    }

    public void SetParent(Transform parent)
    {
        m_Piece.transform.parent = parent;
    }

    /// <summary>
    /// The selection list shares its tiles with the hand, so a tile may already have lost its
    /// piece when its turn comes.
    /// </summary>
    public void RemoveGamePiece()
    {
        if (m_Piece != null)
        {
            GameObject.Destroy(m_Piece);
            m_Piece = null;
        }
    }

    public void Set(int number, E_MUNI muni)
    {
        m_nNumber = number;
        m_eMuni = muni;
    }

    public void ReSet()
    {
        m_eMuni = E_MUNI.NONE;
        m_nNumber = 0;
    }

    public string GetInfo()
    {
        return m_eMuni + " " + m_nNumber;
    }

    public override bool Equals(object obj)
    {
        Pai pai = obj as Pai;
        return !ReferenceEquals(pai, null) && pai.m_nNumber == m_nNumber && pai.m_eMuni == m_eMuni;
    }

    public override int GetHashCode()
    {
        return (int)m_eMuni * 13 + m_nNumber;
    }

    /// <summary>
    /// 1 and 2 rank above 13.
    /// </summary>
    private static int GetRank(int number)
    {
        return (number == 1 || number == 2) ? number + 13 : number;
    }

    /// <summary>
    /// 1 when a is the stronger tile, -1 when weaker, 0 when equal. A lower suit value is a
    /// stronger suit.
    /// </summary>
    public static int CompareByStrong(Pai a, Pai b)
    {
        int result = CompareByStrong(a.m_nNumber, b.m_nNumber);
        if (result != 0) return result;
        if (a.m_eMuni == b.m_eMuni) return 0;
        return a.m_eMuni < b.m_eMuni ? 1 : -1;
    }

    /// <summary>
    /// Numbers only: 1 when a ranks above b.
    /// </summary>
    public static int CompareByStrong(int a, int b)
    {
        int rankA = GetRank(a);
        int rankB = GetRank(b);
        if (rankA == rankB) return 0;
        return rankA > rankB ? 1 : -1;
    }

    /// <summary>
    /// The wire index is suit * 13 + number - 1, the order of GameDealer's texture table.
    /// </summary>
    public static Pai IndexToPai(int index)
    {
        return new Pai(index % 13 + 1, (E_MUNI)(index / 13), false);
    }

    public static int PaiToIndex(Pai p)
    {
        return (int)p.m_eMuni * 13 + p.m_nNumber - 1;
    }

    /// <summary>
    /// Same result as CompareByStrong: as a sort comparer it puts the weakest first.
    /// </summary>
    public class PaiComparerByStrong : IComparer<Pai>
    {
        public int Compare(Pai x, Pai y)
        {
            return CompareByStrong(x, y);
        }
    }
}
