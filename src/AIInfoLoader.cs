/*
 * Downloads an XML list of AI names and pictures in the device language and fills GD.g_AIInfo with
 * one AIInfo per ai element. Init creates the shared list and starts the AIInfoRequest coroutine.
 * The coroutine waits for the response and hands its text to XmlParse, which calls ReadAI on each
 * ai subtree. It then sets m_bInited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class AIInfoLoader : MonoBehaviour
{
	private const string TAG = "AIInfoLoader";

	public static bool m_bInited;

	private static AIInfoLoader m_instance;

	public static AIInfoLoader instance
	{
		get
		{
			if (!AIInfoLoader.m_instance)
			{
				AIInfoLoader.m_instance = UnityEngine.Object.FindObjectOfType<AIInfoLoader>();
			}
			return AIInfoLoader.m_instance;
		}
	}

	/// <summary>
	/// Returns early once the list exists, so a second call made while the download is still
	/// running does not start another request.
	/// </summary>
	public void Init()
	{
		if (GD.g_AIInfo != null)
		{
			return;
		}
		if (AIInfoLoader.m_bInited)
		{
			return;
		}
		GD.LOG(TAG, "AIInfoLoader Init");
		GD.g_AIInfo = new List<AIInfo>();
		base.StartCoroutine(this.AIInfoRequest());
	}

	private bool XmlParse(string xml)
	{
		bool result = true;
		XmlReader xmlReader = XmlReader.Create(new StringReader(xml));
		try
		{
			// Parsing stops at the first ai element whose ReadAI fails, and the entries already
			// added stay in the list.
			while (xmlReader.ReadToFollowing("ai"))
			{
				GD.LOG(TAG, "Stage" + xmlReader.Name);
				if (!this.ReadAI(xmlReader.ReadSubtree()))
				{
					return false;
				}
			}
		}
		catch (Exception ex)
		{
			GD.LOG(TAG, "Exception 발생" + ex.ToString());
			result = false;
		}
		xmlReader.Close();
		return result;
	}

	private bool ReadAI(XmlReader reader)
	{
		bool result = true;
		AIInfo info = new AIInfo();
		try
		{
			// The entry is added even when one of these reads throws, keeping whichever fields
			// were set before the exception.
			reader.ReadToFollowing("ainame");
			info.m_Name = reader.ReadElementContentAsString();
			reader.ReadToFollowing("aipicture");
			info.m_Picture = reader.ReadElementContentAsString();
		}
		catch (Exception ex)
		{
			GD.LOG(TAG, "Exception 발생" + ex.ToString());
			result = false;
		}
		GD.g_AIInfo.Add(info);
		return result;
	}

	private IEnumerator AIInfoRequest()
	{
		WWW www;
		// Korean, the three Chinese variants and Japanese each have their own source; every other
		// language, English included, uses the English one.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			www = new WWW("http://www.lexio-data.example/lexio/AIName.asp");
			break;
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
		case SystemLanguage.Chinese:
			www = new WWW("http://www.lexio-data.example/lexio/AIName_zh.asp");
			break;
		case SystemLanguage.Japanese:
			www = new WWW("http://www.lexio-data.example/lexio/AIName_ja.asp");
			break;
		case SystemLanguage.English:
		default:
			www = new WWW("http://www.lexio-data.example/lexio/AIName_en.asp");
			break;
		}
		yield return www;
		string xml = www.text;
		www.Dispose();
		GD.LOG(TAG, xml);
		this.XmlParse(xml);
		// Set after parsing whatever the outcome of the download or the parse, so it marks the
		// attempt as finished, not as successful.
		AIInfoLoader.m_bInited = true;
		yield break;
	}
}
