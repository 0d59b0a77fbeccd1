/*
 * Bridges Unity and the Android activity. Awake fetches the current activity from a Java class,
 * and Start asks that activity for the nation code and the version. The public Set methods store
 * the strings they receive, with the nation code and version going into GD.
 */
using System;
using UnityEngine;

public class AndroidManager : MonoBehaviour
{
	private const string TAG = "AndroidManager";

	private AndroidJavaObject curActivity;

	public string strLog = "No Java Log";

	private static AndroidManager m_instance;

	public static AndroidManager instance
	{
		get
		{
			if (!AndroidManager.m_instance)
			{
				AndroidManager.m_instance = UnityEngine.Object.FindObjectOfType<AndroidManager>();
			}
			return AndroidManager.m_instance;
		}
	}

	private void Awake()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.TelraRen.Lexio.LexioActivity");
		MonoBehaviour.print("AndroidJavaClass:" + androidJavaClass);
		this.curActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		MonoBehaviour.print("AndroidManager:" + this.curActivity);
	}

	private void Start()
	{
		AndroidManager.instance.CallJavaFunc("getNationCode", string.Empty);
		AndroidManager.instance.CallJavaFunc("getVersion", string.Empty);
	}

	public void CallJavaFunc(string strFuncName, string strTemp)
	{
		MonoBehaviour.print("CallJavaFunc");
		// If Awake found no activity, the call is dropped after the first log line.
		if (this.curActivity == null)
		{
			return;
		}
		MonoBehaviour.print("CallJavaFunc:" + strFuncName);
		// Invokes the named Java method with one string argument; both calls in Start pass an
		// empty string.
		this.curActivity.Call(strFuncName, strTemp);
	}

	public void SetJavaLog(string strJavaLog)
	{
		MonoBehaviour.print("SetJavaLog");
		this.strLog = strJavaLog;
		MonoBehaviour.print(this.strLog);
	}

	public void SetNationCode(string nationCode)
	{
		MonoBehaviour.print("SetNationCode : " + nationCode);
		GD.strNationCode = nationCode;
	}

	public void SetVersion(string version)
	{
		MonoBehaviour.print("SetVersion : " + version);
		GD.SetVersion(version);
	}
}
