/*
 * Runs the pop-up used both to create a room and to quick-join. Opening it unlocks the six stake
 * toggles the player's money allows. OK sends the chosen toggle's value under the message the
 * window was opened for.
 */
using UnityEngine;
using UnityEngine.UI;

public class MakeRoomUIManager : MonoBehaviour
{
    private static MakeRoomUIManager m_instance;
    public static MakeRoomUIManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(MakeRoomUIManager)) as MakeRoomUIManager;
            }
            return m_instance;
        }
    }

    public enum E_TYPE
    {
        MAKEROOM,
        QUICKSTART,
    }

    private E_TYPE m_eType;
    private Toggle[] m_Toggles;
    private Text[] m_Lable;

    private ImageSelecter m_Title;

    /// <summary>
    /// Money thresholds for the toggles, by index; Toggle_0 matches 10000.
    /// </summary>
    private int[] m_LimitMoney = { 10000, 25000, 50000, 100000, 500000, 1000000 };

    public void Awake()
    {
        // Finds six toggles and labels by name (Toggle_0 to Toggle_5) and leaves them all off and
        // disabled until Init.
        m_Toggles = new Toggle[6];
        m_Lable = new Text[6];
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            m_Toggles[i] = transform.FindChild("Panel_MakeRoom").FindChild("ToggleGroup").FindChild("Toggle_" + i.ToString()).GetComponent<Toggle>();
            m_Lable[i] = transform.FindChild("Panel_MakeRoom").FindChild("ToggleGroup").FindChild("Toggle_" + i.ToString()).FindChild("Label").GetComponent<Text>();
            m_Toggles[i].isOn = false;
            m_Toggles[i].interactable = false;
            m_Lable[i].color = Color.gray;
        }

        m_Title = transform.FindChild("Panel_MakeRoom").FindChild("Image_BG").FindChild("Image_Title").GetComponent<ImageSelecter>();
    }

    internal void OpenWindow(E_TYPE eType)
    {
        m_eType = eType;

        Init();

        GetComponent<Canvas>().enabled = true;
    }

    private void Init()
    {
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            // The test is strictly greater: with 60000 money toggles 0 to 2 unlock, and with
            // exactly 10000 none does.
            if (LoginInfo.GameMoney > m_LimitMoney[i])
            {
                m_Toggles[i].interactable = true;
                m_Lable[i].color = Color.yellow;
            }
            else
            {
                m_Toggles[i].interactable = false;
                m_Lable[i].color = Color.gray;
            }
        }

        // The first toggle is selected even when it is not interactable.
        m_Toggles[0].isOn = true;
        // The title image index is the enum value: 0 for MAKEROOM, 1 for QUICKSTART.
        m_Title.SetImageIndex((int)m_eType);

    }

    public void OnClickOK()
    {
        GetComponent<Canvas>().enabled = false;

        switch (m_eType)
        {
            case E_TYPE.MAKEROOM:       //방만들기
                MakeMultyRoom();
                break;
            case E_TYPE.QUICKSTART:
                QuickStart();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Returns the 1-based position of the first toggle that is on, e.g. Toggle_2 gives 3, or 1 if
    /// none is on.
    /// </summary>
    private byte GetToggleValue()
    {
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            if (m_Toggles[i].isOn)
            {
                return (byte)(i + 1);
            }
        }

        return 1;
    }

    /// <summary>
    /// Both actions load the same make-field data and differ only in the message ID sent.
    /// </summary>
    private void QuickStart()
    {
        CSR_LP_MAKE_FIELD.Set(GetToggleValue());
        SocketManager.SendPacket(COMM_MSG.CSR_LP_QUICK_JOIN);
    }
    private void MakeMultyRoom()
    {
        CSR_LP_MAKE_FIELD.Set(GetToggleValue());
        SocketManager.SendPacket(COMM_MSG.CSR_LP_MAKE_FIELD);
    }

    public void OnClickCancle()
    {
        GetComponent<Canvas>().enabled = false;
    }
}
