/*
 * Shows the most recently played combination as five 3D tile pieces on the "LastPai" layer, with
 * its name in a text label. Init destroys any existing pieces, then instantiates five from
 * GameDealer's piece prefab at the Obj1–Obj5 anchors and parents them here. UpdateLastPai fills
 * the first jokbo.Count slots and clears the rest, while Reset empties the text and rebuilds the
 * pieces.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastPaiUIManager : MonoBehaviour
{
    public static LastPaiUIManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.FindObjectOfType<LastPaiUIManager>();
            }
            return m_instance;
        }
    }

    static LastPaiUIManager m_instance;
    private GameObject[] Objs;
    private Piece[] m_Piece;
    private Text m_Text;

    void Awake()
    {
        // Five slots, so UpdateLastPai needs a combination of at most five tiles.
        m_Piece = new Piece[5];
        Objs = new GameObject[5];
        m_Text = transform.FindChild("Canvas").FindChild("Panel_LastPai").FindChild("Text_Jokbo").GetComponent<Text>();
        Objs[0] = transform.FindChild("Obj1").gameObject;
        Objs[1] = transform.FindChild("Obj2").gameObject;
        Objs[2] = transform.FindChild("Obj3").gameObject;
        Objs[3] = transform.FindChild("Obj4").gameObject;
        Objs[4] = transform.FindChild("Obj5").gameObject;
    }

    internal void Init()
    {
        RemoveLastPai();
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = Instantiate(GameDealer.instance.GetPieceObj(), Objs[i].transform.position,
                                        Objs[i].transform.rotation) as GameObject;
            m_Piece[i] = obj.GetComponent<Piece>();
            // The piece type flag is true only for the WOOD and STONE tile themes.
            m_Piece[i].SetPieceType(GD.g_eTileThema == E_TILE_TYPE.WOOD || GD.g_eTileThema == E_TILE_TYPE.STONE);

            m_Piece[i].pai = new Pai(2,E_MUNI.SUN,false);
            m_Piece[i].pai.m_Piece = obj;
            // The name "Piece" is how RemoveLastPai finds these instances among the children
            // later.
            obj.name = "Piece";
            obj.transform.parent = this.transform;
            obj.layer = LayerMask.NameToLayer("LastPai");

            // Only direct children get the layer, so deeper descendants keep their own.
            foreach (Transform t in obj.transform)
                t.gameObject.layer = obj.layer;

            obj.GetComponent<Piece>().SetTexture(0);
        }
    }

    internal void UpdateLastPai(Jokbo jokbo)
    {
        m_Text.text = jokbo.GetJokboStr();

        for (int i = 0; i < jokbo.Count; i++)
        {
            m_Piece[i].SetLastPai( jokbo[i].m_nNumber, jokbo[i].m_eMuni, i);
        }
        // Slots past the combination length are cleared; a three-tile combination deletes slots 3
        // and 4.
        for (int i = jokbo.Count; i < 5; i++)
        {
            m_Piece[i].DeleteLastPai(i);
        }
    }

    internal void Reset()
    {
        m_Text.text = string.Empty;
        RemoveLastPai();
        Init();
    }

    internal void RemoveLastPai()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject o = transform.GetChild(i).gameObject;
            // Destroy is deferred until the end of the frame, so childCount and the indices stay
            // stable while the loop runs.
            if (o.name.Equals("Piece"))
                Destroy(o);
        }
    }

}
