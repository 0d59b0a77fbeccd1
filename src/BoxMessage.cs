/*
 * Holds one message-box request: its text, whether it offers OK or Yes/No buttons, and the answer
 * field m_eReturn, which starts at WAIT since that is the enum's first value.
 */
using UnityEngine;

public class BoxMessage 
{
	/**************************************************************************
	 * public
	**************************************************************************/
	
	    public enum E_MSG_TYPE
    {
        OK,
        YES_NO
    }

    public enum E_MSG_RETRUN
    {
        WAIT,
        OK,
        YES,
        NO
    }

    /**
        * @brief  변수
    */
    public AsyncOperation asyncOperation = new AsyncOperation();

    public string m_Message;

    public E_MSG_TYPE m_eMsgType;
    public E_MSG_RETRUN m_eReturn;

	/**************************************************************************
	 * operator
	**************************************************************************/

	 public BoxMessage(string msg)
    {
        this.m_Message = msg;
        this.m_eMsgType = E_MSG_TYPE.OK;
    }

    /// <summary>
    /// Pass YES_NO here for a question box; the one-argument constructor always gives OK.
    /// </summary>
    public BoxMessage(string msg, E_MSG_TYPE eMsgType)
    {
        this.m_Message = msg;
        this.m_eMsgType = eMsgType;
    }

    public BoxMessage()
    {
        this.m_eMsgType = E_MSG_TYPE.OK;
    }
}
