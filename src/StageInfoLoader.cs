/*
 * Builds the shared GD.g_StageInfo list of stage settings. Init seeds the list with a fixed entry
 * and downloads an XML document whose Stage elements are parsed one at a time into StageInfo
 * objects appended after it. Each stage's comma-separated option string becomes a set of
 * POSITIVE_OPTION values. Creating the list before the download makes repeated Init calls return
 * early, and m_bInited is set when the download coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;

public class StageInfoLoader : MonoBehaviour {

    /// <summary>
    /// Used only as the log tag.
    /// </summary>
    private const string TAG = "StageManager";
    public static bool		m_bInited=false;
    static StageInfoLoader m_instance = null;
    static public StageInfoLoader instance{
        get {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(StageInfoLoader)) as StageInfoLoader;;
            }
            return m_instance;
        }
    }
    public void Init()
    {
        if (GD.g_StageInfo != null)
        {
            return;
        }
        if (m_bInited)
        {
            return;
        }
        GD.LOG(TAG, "StageManager Init");   
        GD.g_StageInfo = new List<StageInfo>();
        

        // Fixed first entry, so downloaded stages follow from index 1 onward.
        GD.g_StageInfo.Add(new StageInfo(0, 100, 15000, 1500, new string[] { }, new string[]{}));  

        StartCoroutine(StageInfoRequest());
    }

    private bool XmlParse(string xml)
	{
        bool bRet = true;
        
        XmlReader reader = XmlReader.Create(new StringReader(xml));
        try
        {
            // ReadSubtree confines each ReadStage call to one Stage element, so ReadToFollowing
            // inside it cannot run into the next stage.
            while (reader.ReadToFollowing("Stage"))
            {
                if (ReadStage(reader.ReadSubtree()) == false)
                {
                    // A false result from ReadStage ends parsing early; stages read before it
                    // remain in the list.
                    return false;
                }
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
    
    private bool ReadStage(XmlReader reader)
    {

        bool bRet = true;
        StageInfo s = new StageInfo();
        string OptionString = string.Empty;
		try 
	    {
            // Fields are read forward in this order within the stage. A missing or non-numeric one
            // raises an exception that is logged and turns the result false.
            reader.ReadToFollowing("num");
            s.m_nStageNumber = reader.ReadElementContentAsInt();

            reader.ReadToFollowing("tile");
            s.m_nBatiingPrice = reader.ReadElementContentAsInt();

            reader.ReadToFollowing("takemoney");
            s.m_nMoney = reader.ReadElementContentAsInt();

            reader.ReadToFollowing("vvalue");
            s.m_nMoney2 = reader.ReadElementContentAsInt();
            
            reader.ReadToFollowing("settitle");
            OptionString = reader.ReadElementContentAsString();

            reader.ReadToFollowing("lv");
            s.m_nLevel = reader.ReadElementContentAsInt();

            

	    }
	    catch (System.Exception ex)
	    {
		    GD.LOG(TAG, "Exception 발생" + ex.ToString());
		    bRet = false;
	    }
        // Split runs even after a read error, using whatever option string was read; an empty
        // string yields one empty token that matches no case. Tokens are trimmed, so "2, FL ,S"
        // gives N2, FL and S, and unknown tokens are ignored.
        string[] splitString = OptionString.Split(',');
        {
            foreach (string OptionName in splitString)
            {
                switch (OptionName.Trim())
                {
                    case "2":
                        s.m_Positives.Add(POSITIVE_OPTION.N2);
                        break;
                    case "3":
                        s.m_Positives.Add(POSITIVE_OPTION.N3);
                        break;
                   case "FL":
                        s.m_Positives.Add(POSITIVE_OPTION.FL);
                        break;
                   case "S":
                        s.m_Positives.Add(POSITIVE_OPTION.S);
                        break;
                   case "D":
                        s.m_Positives.Add(POSITIVE_OPTION.D);
                        break;
                   case "T":
                        s.m_Positives.Add(POSITIVE_OPTION.T);
                        break;
                   case "F":
                        s.m_Positives.Add(POSITIVE_OPTION.F);
                        break;
                   case "FH":
                        s.m_Positives.Add(POSITIVE_OPTION.FH);
                        break;
                   case "SF":
                        s.m_Positives.Add(POSITIVE_OPTION.SF);
                        break;

                }
            }
            
        }
        // Added even when a field failed to parse, holding the values read up to that point.
        GD.g_StageInfo.Add(s);
        return bRet;

    }

    IEnumerator StageInfoRequest()
    {
        // Start a download of the given URL
        WWW www = new WWW("http://www.gamehost.example/tiles/xsetAI.asp");
       
        // Wait for download to complete
        yield return www; 
        string xml = www.text;
        GD.LOG(TAG, xml);
        // m_bInited is set whatever XmlParse returns.
        XmlParse(xml);
        m_bInited=true;
        


    }
}
