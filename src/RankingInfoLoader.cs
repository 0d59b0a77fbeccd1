/*
 * Downloads a ranking reward XML document once and stores the text of each Rank's Cnt element, in
 * document order, in the shared GD.g_RankingInfo list. Init creates the list synchronously before
 * starting the download coroutine, so repeated calls return early. m_bInited is set when the
 * download finishes.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;


public class RankingInfoLoader : MonoBehaviour {

    private const string TAG = "RankingInfoLoader";
    public static bool		m_bInited=false;
    static RankingInfoLoader m_instance = null;
    static public RankingInfoLoader instance{
        get {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(RankingInfoLoader)) as RankingInfoLoader;;
            }
            return m_instance;
        }
    }
    public void Init()
    {
        // The list is non-null as soon as a first Init has run, so this check also blocks a second
        // download while the first is still pending.
        if (GD.g_RankingInfo != null)
        {
            return;
        }
        if (m_bInited)
        {
            return;
        }
        GD.LOG(TAG, "RankingInfoLoader Init");   
        GD.g_RankingInfo = new List<string>();

        StartCoroutine(RankingInfoRequest());
    }

    private bool XmlParse(string xml)
    {
        bool bRet = true;
        
        XmlReader reader = XmlReader.Create(new StringReader(xml));
        try
        {
            // Entries added before a parse error stay in the list; the error is logged and false
            // is returned.
            while (reader.ReadToFollowing("Rank"))
            {
                reader.ReadToFollowing("Cnt");
                string Cnt = reader.ReadElementContentAsString();
                GD.g_RankingInfo.Add(Cnt);
            }
        }
        catch (System.Exception ex)
        {
            GD.LOG(TAG, "Exception 발생" + ex.ToString());
            bRet = false;
        }
        reader.Close();

        return bRet;
    }

    private IEnumerator RankingInfoRequest()
    {
        // Start a download of the given URL
        WWW www = new WWW("http://www.gamehost.example/tiles/rankreward.xml");

        // Wait for download to complete
        yield return www;
        string xml = www.text;
        GD.LOG(TAG, xml);
        XmlParse(xml);
        // Set whatever XmlParse returns.
        m_bInited = true;
    }
}
