/*
 * Every ten seconds, while in the multiplayer view and not in a game, tops up game money below
 * 200000 and then joins a bot room or asks for a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotManager : MonoBehaviour
{
	public BotManager()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private IEnumerator BotRun()
	{
		while (true)
		{
			yield return new WaitForSeconds(10f);
			if (!StateManager.instance.m_bGameView && StateManager.instance.ViewState == E_VIEW_STATE.MULTI_GAME)
			{
				if (LoginInfo.GameMoney < 200000L)
				{
					SocketManager.SendPacket(COMM_MSG.CSR_CLIENT_BOT_MONEY_CHARGE);
					yield return new WaitForSeconds(10f);
				}
				RoomItem botRoom = ChannelManager.instance.GetBotRoom();
				if (botRoom == null)
				{
					// The integer overload of Range excludes its upper bound, so the value sent is
					// 2 or 3.
					CSR_LP_MAKE_FIELD.Set((byte)UnityEngine.Random.Range(2, 4));
					SocketManager.SendPacket(COMM_MSG.CSR_LP_MAKE_FIELD);
				}
				else
				{
					botRoom.JoinRoom();
				}
			}
		}
	}
}
