/*
 * Fetches a language-specific XML list of banners over HTTP, builds one banner page and one page
 * dot per entry, and rotates through them. Init starts the request coroutine; after a successful
 * parse, InitBannerItems instantiates the prefabs under the Contents and Panel_Point children that
 * Awake located, so Awake must have run first. m_Page holds the current page and is shared by
 * several paths: the arrow handlers, the five-second auto-scroll in Update and SetPageNum all move
 * it. Each move resets the scroll timer and refreshes the dots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Xml;

public class BannerUIManager : MonoBehaviour ,DragSnapperCallback
{
    const string TAG = "BannerUIManager";

    public bool m_bInited = false;
    private List<BannerInfo> ListBannerInfo;

    private DragSnapper dragSnaper;

    private int m_Page = 0;
    private int max_Page = 0;

    public GameObject Banner_Page;
    public GameObject ImagePoint;
    private ImageSelecter[] Image_Page;

    private float ScrollTime = 0.0f;


    Transform contents;
    Transform PanelPoint;

    static BannerUIManager m_instance = null;
    public static BannerUIManager instance
    {
        get
        {
            // Uses Unity's bool conversion on the object, so a destroyed instance also triggers a
            // fresh scene search.
            if(m_instance == false)
            {
                m_instance = GameObject.FindObjectOfType<BannerUIManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Returns at once only after a request has completed, so a second call before then clears the
    /// list and starts another request.
    /// </summary>
    public void Init()
    {
        if (m_bInited)
            return;

        GD.LOG(TAG, "ServerInfoLoader Init");

        ListBannerInfo = new List<BannerInfo>();
        StartCoroutine(RequestBannerInfo());
    }

    private bool XmlParse(string xml)
    {
        bool bSuccess = true;


        XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml));
        
        try
        {
            // Each entry is read as a url element followed by the next pimg element, so two
            // url/pimg pairs yield two BannerInfo items in document order. An exception stops the
            // loop and reports failure, but entries already added stay in the list.
            while (reader.ReadToFollowing("url"))
            {
                BannerInfo pBannerInfo = new BannerInfo();
                pBannerInfo.LinkUrl = reader.ReadElementContentAsString();
                reader.ReadToFollowing("pimg");

                pBannerInfo.ImageUrl = reader.ReadElementContentAsString();
                

                ListBannerInfo.Add(pBannerInfo);
            }
        }
        catch(Exception e)
        {
            GD.E_LOG(TAG, "Exception 발생" + e.ToString());
            bSuccess = false;
        }
        reader.Close();

        return bSuccess;
    }

    private IEnumerator RequestBannerInfo()
    {
        string strBannerUrl = string.Empty;

        // Picks the feed by device language: Korean, any Chinese variant, or English for every
        // other language.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                strBannerUrl = "http://www.gamebanner.example/lexio/lobbybanner_KO.asp";
                break;

            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                strBannerUrl = "http://www.gamebanner.example/lexio/lobbybanner_ZH.asp";
                break;

            case SystemLanguage.English:
            default:
                strBannerUrl = "http://www.gamebanner.example/lexio/lobbybanner_EN.asp";
                break;
        }



        WWW www = new WWW(strBannerUrl);

        // Suspends until the download finishes, and the returned text is parsed whatever the
        // outcome.
        yield return www;
        string xml = www.text;
        GD.LOG(TAG, xml);

        if (XmlParse(xml))
        {
            InitBannerItems();
        }

        // Set even when parsing fails, so any later Init of this panel returns at once and the
        // list is not fetched again.
        m_bInited = true;
    }

    private void Awake()
    {
        dragSnaper = transform.FindChild("Panel_Main").FindChild("Panel_Page").GetComponent<DragSnapper>();
        dragSnaper.CallBack = this;

        contents = transform.FindChild("Panel_Main").FindChild("Panel_Page").FindChild("Contents");

        PanelPoint = transform.FindChild("Panel_Point").transform;
    }

    private void InitBannerItems()
    {
        // The page count equals the entry count, and banners and dots share index i, so
        // Image_Page[i] is the dot for page i.
        max_Page = ListBannerInfo.Count;
        dragSnaper.itemCount = max_Page;
        Image_Page = new ImageSelecter[max_Page];

        for (int i = 0; i < ListBannerInfo.Count; i++)
        {
            GameObject pBanner = Instantiate(Banner_Page) as GameObject;
             pBanner.transform.SetParent(contents,false);
            
             pBanner.GetComponent<BannerItem>().Set(ListBannerInfo[i]);

             GameObject PageDot = Instantiate(ImagePoint) as GameObject;
             PageDot.transform.SetParent(PanelPoint,false);
             Image_Page[i] = PageDot.GetComponent<ImageSelecter>();
        }

        ReSetPage();
        SetPage(0);
    }

    private void Update()
    {
        // The timer only advances while the lower button canvas is enabled, so auto-scroll pauses
        // otherwise.
        if (StateManager.instance.CanvasLowerButtons.enabled)
        {
            ScrollTime += Time.deltaTime;
            if (ScrollTime > 5f)
            {
                AutoScroll();
                ScrollTime = 0;
            }
        }

    }

    void AutoScroll()
    {
        // Wraps from the last page back to the first, so with three pages the order is 0, 1, 2, 0.
        if (m_Page == max_Page - 1)
        {
            SetPage(0);
        }
        else
        {
            SetPage(m_Page + 1);
        }
    }

    private void ReSetPage()
    {
        m_Page = 0;

        dragSnaper.ReSetPage();
        UpdetePageUI();

        ScrollTime = 0;
    }

    private void UpdetePageUI()
    {
        for (int page = 0; page < max_Page; page++)
        {
            // Image index 0 marks the current page's dot, and 1 marks every other dot.
            Image_Page[page].SetImageIndex(page == m_Page ? 0 : 1);
        }
    }

    private void SetPage(int p)
    {
        // Clamps only the upper end, so p = 7 with 3 pages becomes 2.
        m_Page = Mathf.Min(p, max_Page - 1);

        dragSnaper.SetPage(m_Page);

        UpdetePageUI();

        ScrollTime = 0;
    }

    public void OnClickLeft()
    {
        // Stops at the first page rather than wrapping, unlike AutoScroll.
        m_Page = Mathf.Max(m_Page - 1, 0);
        SetPage(m_Page);
    }

    public void OnClickRight()
    {
        m_Page = Mathf.Min(m_Page + 1, max_Page - 1);
        SetPage(m_Page);
    }

    /// <summary>
    /// Records the page and refreshes the dots without calling DragSnapper.SetPage, and restarts
    /// the auto-scroll delay.
    /// </summary>
    public void SetPageNum(int page)
    {
        m_Page = page;
        UpdetePageUI();

        ScrollTime = 0;
    }

    /// <summary>
    /// Deactivating the object also stops Update, so auto-scroll halts while the panel is hidden.
    /// </summary>
    internal void Show(bool b)
    {
        this.gameObject.SetActive(b);
    }

}
