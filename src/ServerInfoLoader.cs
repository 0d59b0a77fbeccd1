/*
 * Downloads the server configuration XML document and copies its fields into the static ServerInfo
 * settings: the master and chat endpoints, several web addresses and the version string.
 * RequestServerInfo parses the reply and exits the game through MessageBoxManager on a parse
 * failure or when GD.CheckVer fails. m_bInited is set only when the coroutine reaches its end, and
 * it is what makes later Init calls return early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class ServerInfoLoader : MonoBehaviour {

    private const string TAG = "ServerInfoLoader";
    private static ServerInfoLoader m_instance;
    public static ServerInfoLoader instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(ServerInfoLoader)) as ServerInfoLoader;
            }
            return m_instance;
        }
    }
    public static bool m_bInited = false;
    //init 호출
    public void Init()
    {
        // The flag is set at the end of RequestServerInfo, so it only blocks calls made after the
        // download has completed.
        if (m_bInited)
        {
            return;
        }
        GD.LOG(TAG, "ServerInfoLoader Init");
        StartCoroutine(RequestServerInfo());
    }

    //xml load -> xmlparse
    bool XmlParse(string xml)
    {
        bool bRet = true;

        XmlReader reader = XmlReader.Create(new StringReader(xml));
        
        try 
	    {
            //master major

            reader.ReadToFollowing("masterserver1");
		    // ReadToFollowing only moves forward, so the elements must appear in the order read
		    // here. A missing or out-of-order element leaves the reader at the end, the next
		    // ReadElementContent call throws, and parsing fails.
		    ServerInfo.MasterIP = reader.ReadElementContentAsString();
		    reader.ReadToFollowing("masterport");
            // A non-numeric port throws here; the exception is caught and becomes a false result.
            ServerInfo.MasterPort =  reader.ReadElementContentAsInt();
		
		    //chat server
            reader.ReadToFollowing("chatserver");
		    ServerInfo.ChatIP = reader.ReadElementContentAsString();
		    reader.ReadToFollowing("chatport");
		    ServerInfo.ChatPort = reader.ReadElementContentAsInt();
		  

		    reader.ReadToFollowing("community");
		    ServerInfo.CommunityAddr = reader.ReadElementContentAsString();
		
		    reader.ReadToFollowing("coupon");
		    ServerInfo.CouponAddr = reader.ReadElementContentAsString();
		
		    reader.ReadToFollowing("rank");
		    ServerInfo.RankAddr = reader.ReadElementContentAsString();

            reader.ReadToFollowing("notice");
            ServerInfo.NoticeAddr = reader.ReadElementContentAsString();

            reader.ReadToFollowing("myinfo");
            ServerInfo.MyInfoAddr = reader.ReadElementContentAsString();

            reader.ReadToFollowing("sponsor");
            ServerInfo.SponsorAddr = reader.ReadElementContentAsString();

            reader.ReadToFollowing("freemoney");
            ServerInfo.FreeMoneyAddr = reader.ReadElementContentAsString();
            
            reader.ReadToFollowing("ver");
            ServerInfo.sVersion = reader.ReadElementContentAsString();
            
		    // Reached only when every field has been read.
		    GD.LOG(TAG, ServerInfo.GetInfoString());
	    }
	    catch (System.Exception ex)
	    {
		    GD.LOG(TAG, "Exception 발생" + ex.ToString());
            bRet = false;
	    }
        reader.Close();

        return bRet;
    }
    
	

    IEnumerator RequestServerInfo()
    {
        // Start a download of the given URL
        WWW www = new WWW("http://gamehost.example/tiles/TileGateX1.asp");
       
        // Wait for download to complete
        yield return www; 
        string xml = www.text;
        GD.LOG(TAG, xml);


        // Any exception during parsing ends here with a network error exit, and m_bInited is left
        // false.
        if(XmlParse(xml) == false)
        {
            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
            yield break;
        }
        
        // Runs only after a full parse. A failed check requests exit, but the coroutine continues
        // and still sets m_bInited.
        if(GD.CheckVer() == false)
        {
            MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_MISS_VERSION);
        }

        m_bInited = true;
    }

}
