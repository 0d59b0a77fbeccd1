/*
 * Runs a paged how-to-play panel whose pages sit in a DragSnapper that this object registers
 * itself with. Opening resets to page 0 and reads the page count from the snapper. The Prev, Next
 * and numbered page buttons move the snapper through SetPage. SetPageNum only records a page and
 * refreshes the buttons. UpdeteButtonUI keeps the buttons consistent with m_Page after every
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayUIManager : MonoBehaviour, DragSnapperCallback {
    private static HowToPlayUIManager m_instance;
    private GameObject Panel_Page;
    private MyButton Button_First;
    private MyButton Button_Tile;
    private MyButton Button_Johap;
    private MyButton Button_Score;
    private DragSnapper dragSnaper;
    private Button Button_Prev;
    private Button Button_Next;
    private Button[] Button_Page;
    private int m_Page;
    private int max_Page;
    private State m_Stage = State.MAX;

    public static HowToPlayUIManager instance {
        get {
            if (!m_instance) {
                m_instance = FindObjectOfType<HowToPlayUIManager>();
            }
            return m_instance;
        }
    }

    private void Awake() {
        Panel_Page = transform.FindChild("Panel_HowToPlay").FindChild("Layout_HowtoPlay").FindChild("Panel_Main").FindChild("Panel_Page").gameObject;
        dragSnaper = Panel_Page.GetComponent<DragSnapper>();
        dragSnaper.CallBack = this;
        Button_Prev = transform.FindChild("Panel_HowToPlay").FindChild("Layout_HowtoPlay").FindChild("Panel_Main").FindChild("Button_Left").GetComponent<Button>();
        Button_Next = transform.FindChild("Panel_HowToPlay").FindChild("Layout_HowtoPlay").FindChild("Panel_Main").FindChild("Button_Right").GetComponent<Button>();
        Transform pageButtons = transform.FindChild("Panel_HowToPlay").FindChild("Layout_HowtoPlay").FindChild("Panel_Main").FindChild("Panel_PageButton");
        Button_Page = new Button[pageButtons.childCount];
        for (int i = 0; i < Button_Page.Length; i++) {
            Button_Page[i] = pageButtons.GetChild(i).GetComponent<Button>();
        }
    }

    internal void OpenHowToPlay() {
        ReSetPage();
    }

    private void ReSetPage() {
        m_Page = 0;
        // The page count is read again on each open, so changes to the snapper's items are picked
        // up.
        max_Page = dragSnaper.itemCount;
        dragSnaper.ReSetPage();
        UpdeteButtonUI();
    }

    private void SetPage(int p) {
        // Only the upper bound is clamped here, while OnClickPrev applies its own lower bound. For
        // example, with 4 pages, p = 7 becomes page 3.
        m_Page = Mathf.Min(p, max_Page - 1);
        dragSnaper.SetPage(m_Page);
        UpdeteButtonUI();
    }

    private void UpdeteButtonUI() {
        // With a single page, page 0 is also the last page, so both Prev and Next are disabled.
        if (m_Page == 0) {
            Button_Prev.interactable = false;
        } else {
            Button_Prev.interactable = true;
        }
        if (m_Page == max_Page - 1) {
            Button_Next.interactable = false;
        } else {
            Button_Next.interactable = true;
        }
        for (int i = 0; i < Button_Page.Length; i++) {
            // Only the current page's button is disabled, so it stands out as the selected page.
            Button_Page[i].interactable = (i != m_Page);
        }
    }

    public void OnClickPrev() {
        m_Page = Mathf.Max(m_Page - 1, 0);
        SetPage(m_Page);
    }

    public void OnClickNext() {
        m_Page = Mathf.Min(m_Page + 1, max_Page - 1);
        SetPage(m_Page);
    }

    public void OnClickPageNum(string num) {
        // The button passes its page index as text. A value that isn't a number makes int.Parse
        // throw.
        SetPage(int.Parse(num));
    }

    public void SetPageNum(int page) {
        // Unlike SetPage, this neither clamps the page nor moves the snapper. It only stores the
        // page and refreshes the buttons.
        m_Page = page;
        UpdeteButtonUI();
    }

    private enum State : int {
        FIRST = 0,
        TILE = 1,
        JOHAP = 2,
        SCORE = 3,
        MAX = 4
    }
}
