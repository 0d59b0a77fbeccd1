using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Pages the ScrollRect on the same object, whose content holds itemCount equal pages in a row
/// (or a column). SetPage turns to a page; a drag snaps, when it ends, to the nearest page. Either
/// way the page's number is passed to CallBack.
/// </summary>
public class DragSnapper : MonoBehaviour, IEndDragHandler
{
    public SnapDirection direction = SnapDirection.Horizontal;

    /// <summary>
    /// The number of pages: set in the inspector, or by the owner once its pages are built.
    /// </summary>
    public int itemCount;

    public DragSnapperCallback CallBack;

    private int m_Page;

    internal void ReSetPage()
    {
        SetPage(0);
    }

    /// <summary>
    /// A page outside 0..itemCount-1 is held to the nearest end.
    /// </summary>
    internal void SetPage(int page)
    {
        m_Page = Mathf.Clamp(page, 0, Mathf.Max(itemCount - 1, 0));

        // Normalized position: 0 shows the first page and 1 the last.
        float position = itemCount > 1 ? (float)m_Page / (itemCount - 1) : 0f;
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        if (direction == SnapDirection.Horizontal)
            scrollRect.horizontalNormalizedPosition = position;
        else
            scrollRect.verticalNormalizedPosition = 1f - position;

        if (CallBack != null)
            CallBack.SetPageNum(m_Page);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        float position = direction == SnapDirection.Horizontal
            ? scrollRect.horizontalNormalizedPosition
            : 1f - scrollRect.verticalNormalizedPosition;

        scrollRect.StopMovement();
        SetPage(Mathf.RoundToInt(position * (itemCount - 1)));
    }
}
