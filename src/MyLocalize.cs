/*
 * Replaces the text of each UI Text component carrying this script with a string chosen by the
 * device's system language, using the label's current text as the lookup key. Init loads all terms
 * once from the Xml/Localize resource into a static dictionary, then relabels every registered
 * component. Each component adds itself to a static list in Awake and removes itself in OnDestroy.
 * Get logs and returns an empty string when Init has not run or the key is absent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml;
//myLocalize
//	Key 다른말로 스위치 키
//		상수로 이름을 만들어 xml 파일에서 선택함
//	String
//		언어마다 다른 내용을 보여줌
//

public class MyLocalize : MonoBehaviour
{
    const string TAG = "MyLocalize";
    private class Term
    {
        internal string Key;
        internal string StrKorean;
        internal string StrEnglish;
        internal string StrChinese;
        internal string StrJapanese;

        public Term(string key)
        {
            Key = key;
        }

        public Term()
        {
        }

        internal string getString()
        {
            // Korean and Japanese get their own strings, all three Chinese variants share
            // StrChinese, and any other language falls back to StrEnglish; for example,
            // ChineseTraditional returns StrChinese.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    return StrKorean;
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    return StrChinese;
                case SystemLanguage.Japanese:
                    return StrJapanese;
                default:
                    return StrEnglish;
            }
        }

        internal string infoString()
        {
            return "Key:" + Key
                + "\nStrKorean:" + StrKorean
                + "\nStrEnglish:" + StrEnglish
                + "\nStrChinese:" + StrChinese
                + "\nStrJapanese:" + StrJapanese;
        }
        
    }

    static Dictionary<string, Term> terms;

    static List<MyLocalize> instanceList;
    void Awake()
    {

        if (instanceList == null)
        {
            instanceList = new List<MyLocalize>();
        }

        instanceList.Add(this);

        // Terms is only set by Init, so a component woken after Init translates itself at once;
        // components woken earlier are handled by ReLoadLocalize at the end of Init.
        if (terms != null)
        {
            ReLoad();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        instanceList.Remove(this);
    }

    public static bool m_bInited = false;
    static internal string Get(string key)
    {
        if (terms == null)
        {
            GD.E_LOG("error", key);
            return string.Empty;
        }

        Term term = new Term();
        if (terms.TryGetValue(key, out term))
        {

            return term.getString();
        }
        else
        {
            GD.E_LOG("error", key);
            return string.Empty;
        }
    }

    static internal void Init()
    {
        // A second call returns here, so the XML is parsed and the dictionary built only once.
        if (m_bInited)
        {
            return;
        }

        terms = new Dictionary<string, Term>();

        GD.LOG(TAG, "ServerInfoLoader Init");

        LoadXml();

        m_bInited = true;

        ReLoadLocalize();
    }

    private static void ReLoadLocalize()
    {
        if (instanceList == null)
        {
            return;
        }

        foreach (var item in instanceList)
        {
            item.ReLoad();
        }
    }

    private void ReLoad()
    {
        var label = GetComponent<Text>();
        // Needs a Text component on the same GameObject; its text before the swap is the key, e.g.
        // a label reading a key is replaced by that key's localized string.
        label.text = Get(label.text);
    }

    static void LoadXml()
    {
        TextAsset xmlfile = Resources.Load<UnityEngine.TextAsset>("Xml/Localize");
        XmlReader reader = XmlReader.Create(new StringReader(xmlfile.text));

        // Only String elements after the first Localize element are read, each passed to ReadSub
        // as its own subtree.
        if (reader.ReadToFollowing("Localize"))
        {
            while (reader.ReadToFollowing("String"))
            {
                ReadSub(reader.ReadSubtree());
            }
        }
    }

    private static void ReadSub(XmlReader reader)
    {
        Term term = null;
        try
        {
            // Children are sought forward in fixed order Key, English, Korean, Chinese, Japanese;
            // if one is missing or out of order, the read throws, the exception is logged, and the
            // term keeps only the fields set before it.
            reader.ReadToFollowing("Key");
            term = new Term(reader.ReadElementContentAsString());

            reader.ReadToFollowing("English");
            term.StrEnglish = reader.ReadElementContentAsString();

            reader.ReadToFollowing("Korean");
            term.StrKorean = reader.ReadElementContentAsString();

            reader.ReadToFollowing("Chinese");
            term.StrChinese = reader.ReadElementContentAsString();

            reader.ReadToFollowing("Japanese");
            term.StrJapanese = reader.ReadElementContentAsString();
        }
        catch (Exception e)
        {
            GD.LOG(TAG, "Exception 발생" + e.ToString());
        }

        if (term != null)
        {
            // A duplicate Key makes Add throw; this is outside the try, so the exception leaves
            // LoadXml and Init before m_bInited is set.
            terms.Add(term.Key, term);
        }
    }
}
