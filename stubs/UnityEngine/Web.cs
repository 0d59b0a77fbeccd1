// Stand-in for Unity's WWW and UnityWebRequest: a real HTTP GET. The setting GAME_WEB_BASE (e.g.
// http://127.0.0.1:18080) points every request at this machine's server stand-in, keeping the path and query;
// without it the URL is used as written.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            m_Task = Fetch(Rewrite(url));
        }

        /// <summary>The URL as requested here: GAME_WEB_BASE takes the place of the scheme, host and port.</summary>
        public static string Rewrite(string url)
        {
            string b = Environment.GetEnvironmentVariable("GAME_WEB_BASE");
            Uri u;
            if (string.IsNullOrEmpty(b) || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
            return b.TrimEnd('/') + u.PathAndQuery;
        }

        async Task Fetch(string address)
        {
            try
            {
                HttpResponseMessage r = await s_Client.GetAsync(address).ConfigureAwait(false);
                m_Bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { m_Error = e.GetBaseException().Message; }
        }

        public bool isDone { get { return m_Task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return isDone ? new System.IO.StreamReader(new System.IO.MemoryStream(m_Bytes), true).ReadToEnd() : ""; } }
        /// <summary>There is no image decoder here: a blank texture named by the URL.</summary>
        public Texture2D texture { get { return new Texture2D { name = url }; } }
        /// <summary>
        /// Only 0 or 1 in this stub, where Unity also reports the download's progress in between.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler { internal WWW m_Www; public string text { get { return m_Www.text; } } public byte[] data { get { return m_Www.bytes; } } }

    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url;
        WWW m_Www;
        public DownloadHandler downloadHandler = new DownloadHandler();
        UnityWebRequest(string url) { m_Url = url; }
        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url); }
        public AsyncOperation SendWebRequest() { m_Www = new WWW(m_Url); downloadHandler.m_Www = m_Www; return new Operation { m_Www = m_Www }; }
        public bool isDone { get { return m_Www != null && m_Www.isDone; } }
        public string error { get { return m_Www == null ? null : m_Www.error; } }
        public bool isNetworkError { get { return error != null; } }
        /// <summary>
        /// Always false here, unlike Unity, which sets it for an HTTP error status; in this stub
        /// such a status shows up in error, and so in isNetworkError.
        /// </summary>
        public bool isHttpError { get { return false; } }
        public void Dispose() { }
        class Operation : AsyncOperation { internal WWW m_Www; public override bool isDone { get { return m_Www.isDone; } set { } } }
    }
}
