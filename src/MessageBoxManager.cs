/*
 * Shows queued BoxMessage dialogs one at a time on a canvas. Callers enqueue messages, and Update
 * dequeues the next one only when none is showing, then fills in the text and turns on the OK or
 * Yes/No buttons. A button click writes its result into the shown BoxMessage and clears it. That
 * lets the next message appear and ends any coroutine polling that message's m_eReturn.
 * ExitGameCoroutine uses this to show a localized error, wait for the answer and then quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MessageBoxManager : MonoBehaviour
{

    public Queue<BoxMessage> MessageQueue;
    private BoxMessage m_CuruntMessage;

    private Image m_ButtonOK;
    private Image m_ButtonYes;
    private Image m_ButtonNo;
    private Text m_Text;
    private Canvas canvas;

    private static MessageBoxManager m_instance;
    private float bottimer;
    public static MessageBoxManager instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(MessageBoxManager)) as MessageBoxManager;
            }
            return m_instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (MessageQueue == null)
        {
            MessageQueue = new Queue<BoxMessage>();
        }

        m_Text = transform.FindChild("Text_Message").GetComponent<Text>();
        m_ButtonOK = transform.FindChild("Button_OK").GetComponent<Image>();
        m_ButtonYes = transform.FindChild("Button_Yes").GetComponent<Image>();
        m_ButtonNo = transform.FindChild("Button_No").GetComponent<Image>();
        // The canvas comes from the parent, so hiding it hides the whole dialog; it starts hidden
        // until a message arrives.
        canvas = transform.parent.GetComponent<Canvas>();

        canvas.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (MessageQueue == null)
        {
            MessageQueue = new Queue<BoxMessage>();
        }

        // Keeping m_CuruntMessage set until a button clears it is what limits the display to one
        // box; later messages wait in the queue.
        if (m_CuruntMessage == null && MessageQueue.Count != 0)
        {
            m_CuruntMessage = MessageQueue.Dequeue();
            m_Text.text = m_CuruntMessage.m_Message;
            SetButtonUI(m_CuruntMessage.m_eMsgType);
            canvas.enabled = true;
            bottimer = 0;
        }
    }

    /// <summary>
    /// All three buttons are hidden first, so a message type other than OK or YES_NO shows no
    /// button.
    /// </summary>
    private void SetButtonUI(BoxMessage.E_MSG_TYPE eMsgType)
    {
        m_ButtonOK.gameObject.SetActive(false);
        m_ButtonYes.gameObject.SetActive(false);
        m_ButtonNo.gameObject.SetActive(false);

        switch (eMsgType)
        {
            case BoxMessage.E_MSG_TYPE.OK:
                m_ButtonOK.gameObject.SetActive(true);
                break;

            case BoxMessage.E_MSG_TYPE.YES_NO:
                m_ButtonYes.gameObject.SetActive(true);
                m_ButtonNo.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The click handlers expect a message to be showing. The result goes to the same object that a
    /// waiting coroutine polls, so that coroutine resumes on its next frame.
    /// </summary>
    public void OnClickOK()
    {
        m_CuruntMessage.m_eReturn = BoxMessage.E_MSG_RETRUN.OK;
        m_CuruntMessage = null;
        canvas.enabled = false;
    }

    public void OnClickYes()
    {
        m_CuruntMessage.m_eReturn = BoxMessage.E_MSG_RETRUN.YES;
        m_CuruntMessage = null;
        canvas.enabled = false;
    }

    public void OnClickNo()
    {
        m_CuruntMessage.m_eReturn = BoxMessage.E_MSG_RETRUN.NO;
        m_CuruntMessage = null;
        canvas.enabled = false;
    }



    /// <summary>
    /// Only enqueues a box with the given text; unlike the E_MESSAGE overload, it neither waits for
    /// an answer nor quits.
    /// </summary>
    public void ExitGame(string msg)
    {
        MessageQueue.Enqueue(new BoxMessage(msg));

    }

    internal void AddMessage(BoxMessage boxMessage)
    {
        MessageQueue.Enqueue(boxMessage);
    }

    /// <summary>
    /// Yields once per frame until a button sets a result on this message. The message must start
    /// out as WAIT.
    /// </summary>
    internal IEnumerator AddMessageCoroutine(BoxMessage boxMessage)
    {
        MessageQueue.Enqueue(boxMessage);
        while (boxMessage.m_eReturn == BoxMessage.E_MSG_RETRUN.WAIT)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Runs as a coroutine on this component, so the exit sequence continues across frames while
    /// the box is shown.
    /// </summary>
    internal void ExitGame(E_MESSAGE msg)
    {
        StartCoroutine(ExitGameCoroutine(msg));
    }

    internal IEnumerator ExitGameCoroutine(E_MESSAGE msg)
    {
        // Values without a case keep whatever text the BoxMessage constructor sets.
        // LOGIN_ERROR_NOT_ENOUGH_BET uses the same text as LOGIN_ERROR_FAIL.
        BoxMessage boxMessage = new BoxMessage();
        switch (msg)
        {
            case E_MESSAGE.NET_ERROR:
                boxMessage.m_Message = MyLocalize.Get("네트워크 오류입니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_FAIL:
                boxMessage.m_Message = MyLocalize.Get("로그인에 실패하였습니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_CONNECT_CHECK:
                boxMessage.m_Message = MyLocalize.Get("이미 접속중입니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_NOT_ENOUGH_BET:
                boxMessage.m_Message = MyLocalize.Get("로그인에 실패하였습니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_IP_NOT_ALLOWED:
                boxMessage.m_Message = MyLocalize.Get("허용된 IP가 아닙니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_ID_NOT_PERMITTED:
                boxMessage.m_Message = MyLocalize.Get("허가된 아이디가 아닙니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_BLOCKEN_VERSION:
                boxMessage.m_Message = MyLocalize.Get("차단된 버전입니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_MISS_VERSION:
                boxMessage.m_Message = MyLocalize.Get("버전이 맞지 않습니다.");
                break;

            case E_MESSAGE.LOGIN_ERROR_AREADY_LOGIN:
                boxMessage.m_Message = MyLocalize.Get("이전 게임이 종료될 때 까지 입장할 수 없습니다.");
                break;
        }

        MessageQueue.Enqueue(boxMessage);
        print("게임종료"+msg.ToString());
        // Relies on a new BoxMessage starting in WAIT. The loop ends once any button click sets a
        // result.
        while (boxMessage.m_eReturn == BoxMessage.E_MSG_RETRUN.WAIT)
        {
            yield return null;
        }
        // Only a version mismatch opens GD.AppLink before quitting; every path ends in
        // Application.Quit.
        if (msg.Equals(E_MESSAGE.LOGIN_ERROR_MISS_VERSION))
        {
            Application.OpenURL(GD.AppLink);
        }
        Application.Quit();

    }
}
