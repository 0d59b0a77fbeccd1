/*
 * Collects a nickname and sex choice on a canvas that starts hidden, validates the nickname, then
 * sends a member update request and registers a loading wait. RecvOK handles success by hiding the
 * canvas, refreshing the top bar and sending the lobby join. RecvError answers a failure code with
 * a message box.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class JoinManager : MonoBehaviour
{
	private const string TAG = "JoinManager";
	private static JoinManager m_instance = null;
	public static JoinManager instance {
		get {
			if (m_instance == null) {
				m_instance = FindObjectOfType<JoinManager> ();
			}
			return m_instance;
		}
	}
	
	private Canvas canvas;
	private Toggle toggleMale;
	private Text inputText;
	private void Awake()
	{
		toggleMale = transform.FindChild ("Panel_Input").FindChild ("ToggleGroup").FindChild ("Toggle_M").GetComponent<Toggle> ();
		inputText = transform.FindChild("Panel_Input").FindChild("InputField").FindChild("Text").GetComponent<Text>();
		canvas = transform.parent.GetComponent<Canvas>();
		// Hidden in Awake so the form appears only after Show is called.
		canvas.enabled = false;
	}

	public void Show()
	{
		canvas.enabled = true;
	}

	public void OnClickOk()
	{
		if (CheckNickName()) {
			// The male toggle gives 1, otherwise 2.
			short sex = toggleMale.isOn ? (short)1 : (short)2;
			CSR_AP_GLOBAL_MEMBER_UPDATE.Set (sex, inputText.text);
			SocketManager.SendPacket(COMM_MSG.CSR_AP_GLOBAL_MEMBER_UPDATE);
			LoadingCircleManager.instance.AddWait("MEMBER_UPDATE");
		}
	}

	private bool CheckNickName()
	{
		string nickName = inputText.text;
		int numChar = inputText.text.Length;
		int numByte = System.Text.Encoding.UTF8.GetByteCount(inputText.text);

		// Checks run in order: the space character, more than 10 UTF-16 chars, then empty. "ab cd"
		// fails the first, an 11-letter name fails the second, and an empty field reaches only the
		// byte-count check.
		if(nickName.Contains(" ")) {
			MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("공백문자는 사용할 수 없습니다.")));
			return false;
		}

		if(numChar > 10) {
			MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("닉네임이 너무 깁니다.")));
			return false;
		}

		if(numByte <= 0) {
			MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("닉네임을 입력해 주세요.")));
			return false;
		}

		return true;
	}

	internal void RecvOK()
	{
		canvas.enabled = false;
		TopUIManaer.instance.UpdateUI();
		SocketManager.SendLobbyJoin();
	}

	internal void RecvError (short nResult)
	{
		switch(nResult) {
		case 1:		//. 같은 닉네임이 있습니다.
			MessageBoxManager.instance.AddMessage (new BoxMessage (MyLocalize.Get ("이미 있는 닉네임입니다.")));
			break;
		default:
			MessageBoxManager.instance.AddMessage (new BoxMessage (MyLocalize.Get ("이미 있는 닉네임입니다.")));
			break;
		}
	}
}
