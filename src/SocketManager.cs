/*
 * Runs the client side of a two-stage network session and hands every server message to the game's
 * UI managers. SoketStart connects a master socket, which sends an ID check. A successful check
 * asks for the game list, and the entry whose code equals GD.g_GameCode gives the game server
 * address; the master socket is then closed and the game socket connects and sends a login check.
 * Update polls both sockets each time it is called, and ProcessReceiveData turns one raw buffer
 * into a Packet and dispatches on its message ID to a Recv handler. Requests go out through
 * SendPacket, with MakeSendPacket building each payload by message ID, and the handlers overwrite
 * shared static tables such as GD.g_UserInfos, LoginInfo, PlayRoomInfo and the mode-info holders.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Every member is static, so all callers share the same two sockets, login flag and receive gate;
/// there is no per-instance state to set up.
/// </summary>
class SocketManager
{
    private const string TAG = "SocketManager";

    /// <summary>
    /// Socket for the first stage: the ID/password check and the game list request. SoketStart
    /// creates it, and both CloseMasterServer (once a game server is chosen) and Destroy set it to
    /// null again, which is why ReceveMaster checks for null before polling.
    /// </summary>
    public static MySocket masterSocket = null;
    /// <summary>
    /// Socket for the game server, carrying the login check and all lobby and gameplay traffic. The
    /// master-to-game switch leaves it in place; only Destroy sets it back to null.
    /// </summary>
    public static MySocket gameSocket = null;
    /// <summary>
    /// Set in ProcessReceiveData after RecvGameLogin returns, whatever error code that reply held,
    /// so it records that a login reply arrived rather than that login succeeded. No code in this
    /// class sets it back to false.
    /// </summary>
    public static bool m_LoginOk = false;
    
    /// <summary>
    /// Gate for reading from the game socket: while false, ReceveGame returns before calling
    /// Receve. It starts true and changes only through SetConnent, which ConnectGameSocket calls
    /// with true after a successful connect.
    /// </summary>
    static bool bConnented = true;

    /// <summary>
    /// Creates whichever socket is still null, so it also works after CloseMasterServer or Destroy
    /// cleared a reference. It returns false and does nothing more when either socket is already
    /// connected, which keeps a second call from opening a parallel session. The master connect
    /// runs only when ServerInfoLoader.m_bInited is set, yet the method returns true either way, so
    /// true means the sockets were not already connected, not that a connection was made.
    /// </summary>
    public static bool SoketStart()
    {
        if (null == masterSocket)
            masterSocket = new MySocket();
        if (null == gameSocket)
            gameSocket = new MySocket();

        // Checked before logging or connecting, so a repeated call while a session is live has no
        // side effects beyond creating a missing socket object.
        if (gameSocket.Connected || masterSocket.Connected)
            return false;

        GD.LOG(TAG, "SoketStart");

        // When server info is not loaded yet, the sockets exist but stay unconnected; a later call
        // passes the connected check again and retries.
        if (ServerInfoLoader.m_bInited)
        {
            ConnectMasterSocket();
        }
        return true;       
    }

    /// <summary>
    /// Polls the master socket first, then the game socket. Each poll is skipped when its socket is
    /// null or not connected, so calling this before SoketStart or after Destroy does nothing.
    /// </summary>
    public static void Update()
    {
        ReceveMaster();
        ReceveGame();
    }

    static void ReceveMaster()
    {
        // The null test matters mid-session, because CloseMasterServer drops the master socket as
        // soon as the game server is chosen.
        if (null != masterSocket && masterSocket.Connected)
        {
            masterSocket.Receve();
        }
    }

    /// <summary>
    /// Pauses or resumes reading from the game socket without closing it; the master socket is not
    /// affected and keeps being polled.
    /// </summary>
    public static void SetConnent(bool b)
    {
        bConnented = b;
    }

    static void ReceveGame()
    {
        // While the gate is closed, nothing is read from the game socket.
        if (!bConnented)
        {
            return;
        }

        if (null != gameSocket && gameSocket.Connected)
        {
            gameSocket.Receve();
        }
    }

    /// <summary>
    /// Connects to ServerInfo.MasterIP and MasterPort and, on success, sends the ID/password check
    /// whose reply drives RecvCheckID. A thrown exception is only logged; the Connected test that
    /// follows decides the outcome, so a failed connect, thrown or not, closes the socket and ends
    /// the game with NET_ERROR. It expects masterSocket to exist, as SoketStart guarantees.
    /// </summary>
    public static void ConnectMasterSocket()
    {
     
        GD.LOG(TAG, "MasterSocketrun 시작");

        try
        {
            masterSocket.Connect(ServerInfo.MasterIP, ServerInfo.MasterPort);
        }
        catch (Exception e)
        {
            GD.LOG(TAG, "Exception : " + e.ToString());
        }

        // Connected is read after the try block, so both a refused connect and an exception land
        // in the failure branch.
        if (masterSocket.Connected)
        {
            GD.LOG(TAG, "마스터 소켓 접속 성공 ");            

            // The fields of this request are set by the CHECK_ID_PW case in MakeSendPacket.
            masterSocket.SendPacket(COMM_MSG.CSR_AP_GLOBAL_CHECK_ID_PW);
        }
        else
        {
            // The socket is closed before ExitGame, so the session holds no half-open master
            // connection while the exit message shows.
            masterSocket.Close();
            GD.LOG(TAG, "마스터소켓 점속 실패 ");

            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
        }
    }

    /// <summary>
    /// Second stage of the session, reached only through ConnectGameServer from RecvGameList, after
    /// ServerInfo.GameIP and GamePort were set from the matching game-list entry. On success the
    /// receive gate is reopened before the login check is sent, so ReceveGame reads the reply.
    /// </summary>
    static void ConnectGameSocket()
    {
        GD.LOG(TAG, "GameThreadSocketrun 시작");

        try
        {
            gameSocket.Connect(ServerInfo.GameIP ,ServerInfo.GamePort);            
        }
        catch (Exception e)
        {
            GD.LOG(TAG, "Exception : " + e.ToString());

            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
        }
        
        // The outcome is decided by Connected after the try block, the same way as for the master
        // socket.
        if (gameSocket.Connected)
        {
            GD.LOG(TAG, "게임소켓 접속 성공 ");

            // Reopens the gate in case SetConnent(false) closed it earlier; ReceveGame would
            // otherwise skip the login reply.
            SetConnent(true);

            gameSocket.SendPacket(COMM_MSG.CSR_AP_GLOBAL_CHECK_LOGIN);
        }
        else
        {
            // On failure the game socket is closed but not set to null, so SoketStart later reuses
            // the same object.
            gameSocket.Close();

            GD.LOG(TAG, "게임소켓 점속 실패 ");

            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
        }
    }

    /// <summary>
    /// Sends a message chosen by its number: str must be the decimal value of a COMM_MSG, since
    /// int.Parse throws FormatException for anything else, and the enum cast accepts any number. It
    /// uses gameSocket directly, so SoketStart must have created it; a disconnected socket is only
    /// logged here, not treated as fatal as in SendPacket.
    /// </summary>
    public static void SendTestPacket(string str)
    {
        GD.LOG(TAG, str);

        COMM_MSG ComMsg = (COMM_MSG)int.Parse(str);

        if (gameSocket.Connected)
        {
            gameSocket.SendPacket(ComMsg);            
        }
        else
        {
            GD.LOG(TAG, "소켓 접속중이 아님");
        }
    }

    public static void addText(string str)
    {
        
    }

    /// <summary>
    /// Disconnects with reuse set to true, closes, then drops the reference. From then on
    /// ReceveMaster skips polling, and a later SoketStart would build a fresh master socket.
    /// </summary>
    static void CloseMasterServer()
    {
        masterSocket.Disconnect(true);
        masterSocket.Close();
        masterSocket = null;
    }

    /// <summary>
    /// Thin wrapper over ConnectGameSocket, called from RecvGameList once the game address is
    /// known.
    /// </summary>
    static void ConnectGameServer()
    {
        ConnectGameSocket();
    }

    /// <summary>
    /// Main send path for game-server requests. A null or unconnected game socket counts as a fatal
    /// network error: it logs, calls ExitGame with NET_ERROR and sends nothing. Master-socket
    /// requests do not pass through here; they call masterSocket.SendPacket directly.
    /// </summary>
    internal static void SendPacket(COMM_MSG Msg_ID)
    {
        // Null happens before SoketStart or after Destroy.
        if (null == gameSocket)
        {
            GD.LOG(TAG, "소켓 연결 이 되지 않았음.");

            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
            return;
        }

        // Covers a socket that exists but never connected or has dropped.
        if (!gameSocket.Connected)
        {
            GD.LOG(TAG, "소켓 접속이 되지 않았음.");

            MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
            return;
        }

        // Game-socket send; the message payload is defined per ID in MakeSendPacket.
        gameSocket.SendPacket(Msg_ID);
    }

    /// <summary>
    /// Builds the outgoing Packet for one message ID: the ID is set first, then the switch appends
    /// that message's payload in wire order. IDs with no case, and cases that only break, produce a
    /// packet holding just the ID. Some cases also register a LoadingCircleManager wait under a
    /// string key that a Recv handler later removes by the same key, so both sides must use
    /// identical strings.
    /// </summary>
    public static Packet MakeSendPacket(COMM_MSG Msg_ID)
    {
        Packet packet = new Packet();
        packet.SetID(Msg_ID);        

        switch (Msg_ID)
        {
            case COMM_MSG.CSR_AP_GLOBAL_CHECK_ID_PW:
                {
                    // ID check fields in wire order: serial, photo URL, then the login type
                    // narrowed to a single byte.
                    packet.Add(GD.GetSerial());
                    packet.Add(GD.g_PhotoUrl);
                    packet.Add((byte)GD.g_eLoginType);
                    break;
                }
            case COMM_MSG.CSR_AP_GLOBAL_CHECK_LOGIN:
                {
                    // Login check fields in wire order: serial, client version, then one value
                    // built from GetLang() + GetNation().
                    packet.Add(GD.GetSerial());
                    packet.Add(GD.GetVer());
                    packet.Add(GD.GetLang() + GD.GetNation());
                    break;
                }
            case COMM_MSG.CSR_AP_GLOBAL_MEMBER_UPDATE:
                {
                    // Payload and its log text both come from the CSR_AP_GLOBAL_MEMBER_UPDATE
                    // holder; the log runs before the fields are appended.
                    GD.LOG(TAG, CSR_AP_GLOBAL_MEMBER_UPDATE.GetInfoString());

                    CSR_AP_GLOBAL_MEMBER_UPDATE.Add(packet);
                    break;
                }
            case COMM_MSG.CSR_LP_JOIN_FIELD:
                {
                    // Join, make and quick-join all register the same JOIN_FIELD key, so one key
                    // tracks whichever field-entry request is in flight; RecvJoinField,
                    // RecvMakeField and RecvQuickJoin remove it.
                    LoadingCircleManager.instance.AddWait("JOIN_FIELD");

                    CSR_LP_JOIN_FIELD.Add(packet);
                    break;
                }
            case COMM_MSG.CSR_LP_MAKE_FIELD:
                {
                    LoadingCircleManager.instance.AddWait("JOIN_FIELD");

                    CSR_LP_MAKE_FIELD.Add(packet);
                    break;
                }
            case COMM_MSG.CSR_LP_QUICK_JOIN:
                {
                    LoadingCircleManager.instance.AddWait("JOIN_FIELD");

                    // Quick join appends its payload through the CSR_LP_MAKE_FIELD holder, so it
                    // carries the same fields as a make-field request.
                    CSR_LP_MAKE_FIELD.Add(packet);
                    break;
                }
            case COMM_MSG.CSN_LP_SINGLE_MODE_UPDATE:
                {
                    // Payload and its log text come from the CSR_LP_SINGLE_MODE_UPDATE holder,
                    // while the case label is CSN_LP_SINGLE_MODE_UPDATE.
                    GD.LOG(TAG, CSR_LP_SINGLE_MODE_UPDATE.GetInfoString());

                    CSR_LP_SINGLE_MODE_UPDATE.Add(packet);
                    break;
                }


            // These requests carry no body; the labels share one break, so only the ID is sent.
            case COMM_MSG.CSR_NP_PING:

            case COMM_MSG.CSR_CP_NOTICE_LIST:
            case COMM_MSG.CSR_CP_USER_LIST:            
            case COMM_MSG.CSR_CP_DIA_COUNT:
                break;

            case COMM_MSG.CSR_LP_GAME_LIST:
                break;

            case COMM_MSG.CSR_LP_LOBBY_JOIN:
                break;

            // Each COMMON_PACKET helper appends one value of the width in its name (bool, short,
            // int or long). Only the packet is passed, so the value comes from whatever
            // COMMON_PACKET holds when this runs.
            case COMM_MSG.CSR_LP_FIELD_LIST:
                {
                    COMMON_PACKET.AddBool(packet);
                    break;
                }

            case COMM_MSG.CSR_LP_PRACTICE_MODE_UPDATE:
                {
                    COMMON_PACKET.AddShort(packet);
                    break;
                }

            case COMM_MSG.CSR_MACRO_FIELD_CHAT:
                {
                    COMMON_PACKET.AddInt(packet);
                    break;
                }

            // Bot money charge request carries no body; its reply sets GameMoney in
            // ProcessReceiveData.
            case COMM_MSG.CSR_CLIENT_BOT_MONEY_CHARGE:
                {
                    break;
                }

            case COMM_MSG.CSR_LB_CHANGE_CARD:
                {
                    // Card change payload and its log text come from the CSR_LB_CHANGE_CARD
                    // holder.
                    GD.LOG(TAG, CSR_LB_CHANGE_CARD.GetInfoString());

                    CSR_LB_CHANGE_CARD.Add(packet);
                    break;
                }

            case COMM_MSG.CSR_CP_SHOP_LIST:
                {
                    COMMON_PACKET.AddInt(packet);
                    break;
                }
            case COMM_MSG.CSR_CP_BUY_ITEM:
                {
                    CSR_CP_BUY_ITEM.Add(packet);
                    break;
                }
            case COMM_MSG.CSR_CP_CHARACTER_GROW_COMPUTE:
                {
                    CSR_CP_CHARACTER_GROW_COMPUTE.Add(packet);
                    break;
                }

            case COMM_MSG.CSR_CP_CHARACTER_LIST:
                {
                    // Only a wait is registered here; the character list request carries no body.
                    LoadingCircleManager.instance.AddWait("CHARACTER_LIST");
                    break;
                }
            case COMM_MSG.CSR_CP_CHARACTER_SYNTHESIS_COMPUTE:
                {
                    CSR_CP_CHARACTER_SYNTHESIS_COMPUTE.Add(packet);
                    break;
                }
            case COMM_MSG.CSR_CP_CHARACTER_SELL:
                {
                    // Sell, equip, tile-pack set, trophy confirm and post confirm each append a
                    // single long through COMMON_PACKET.
                    COMMON_PACKET.AddLong(packet);
                    break;
                }
            case COMM_MSG.CSR_CP_CHARACTER_EQUIP:
                {
                    COMMON_PACKET.AddLong(packet);
                    break;
                }
            case COMM_MSG.CSR_CP_CHARACTER_PACK_INJECT:
                {
                    CSR_CP_CHARACTER_PACK_INJECT.Add(packet);
                    break;
                }

            case COMM_MSG.CSR_CP_CHARACTER_PACK_LIST:
                {
                    COMMON_PACKET.AddInt(packet);
                    break;
                }

            case COMM_MSG.CSR_CP_TILE_PACK_SET:
                {
                    COMMON_PACKET.AddLong(packet);
                    break;
                }

            case COMM_MSG.CSR_CP_TROPHY_CONFIRM:
                {
                    COMMON_PACKET.AddLong(packet);
                    break;
                }

            case COMM_MSG.CSR_CP_POST_CONFIRM:
                {
                    COMMON_PACKET.AddLong(packet);
                    break;
                }
        }
        return packet;
    }

    /// <summary>
    /// RecvGameLogin calls this after a successful login when nSex is nonzero. It sends four
    /// requests on the game socket in this order: lobby join, single-mode info, post count and
    /// trophy-confirm count. Each reply is handled on its own in ProcessReceiveData, and any of
    /// these sends ends the game if the game socket is not connected.
    /// </summary>
    public static void SendLobbyJoin()
    {
        SendPacket(COMM_MSG.CSR_LP_LOBBY_JOIN);
        SendPacket(COMM_MSG.CSR_LP_SINGLE_MODE_INFO);
        SendPacket(COMM_MSG.CSR_CP_POST_COUNT);
        SendPacket(COMM_MSG.CSR_CP_TROPHY_CONFIRM_COUNT);
    }

    /// <summary>
    /// Requests single-mode statistics; RecvSingleModeInfo stores them and refreshes
    /// SingleUIManager if it exists.
    /// </summary>
    public static void SendSingleGameMode()
    {
        SendPacket(COMM_MSG.CSR_LP_SINGLE_MODE_INFO);
    }

    /// <summary>
    /// Clears the multi-mode UI and asks ChannelManager for its list before the mode info request
    /// goes out, so the reset happens before any reply to this request can be handled.
    /// </summary>
    public static void SendMultyGameMode()
    {
        MultiUIManager.instance.Reset();
        ChannelManager.instance.RequestList();
        SendPacket(COMM_MSG.CSR_LP_MULTI_MODE_INFO);
    }

    /// <summary>
    /// Parses one received buffer into a Packet and dispatches on its header ID. Handlers read the
    /// body with consecutive Get calls, so each handler's read order must match the server's field
    /// order exactly; skipping or reordering a read shifts every later field. Returns false only
    /// when RecvGameList found this game's server and switched sockets; every other message,
    /// including unknown IDs, returns true.
    /// </summary>
    public static bool ProcessReceiveData(byte[] buffer)
    {
        Packet packet = new Packet();
        packet.Get(buffer);

        switch ((COMM_MSG)packet.m_Header.m_nID)
        {
            case COMM_MSG.SCA_AP_GLOBAL_CHECK_ID_PW:
                {
                    // Reply to the ID/password check on the master socket.
                    RecvCheckID(packet);
                    break;
                }

            case COMM_MSG.SCA_AP_GLOBAL_CHECK_LOGIN:
                {
                    RecvGameLogin(packet);

                    // Runs after RecvGameLogin whatever error code it read, including codes that
                    // ended the game.
                    m_LoginOk = true;
                    break;
                }

            case COMM_MSG.SCA_LP_GAME_LIST:
                {
                    // The only case that returns its handler's result instead of falling through
                    // to return true.
                    return RecvGameList(packet);
                }

            case COMM_MSG.SCA_CP_NOTICE_LIST:
                {
                    RecvNoticeList(packet);
                    break;
                }

            case COMM_MSG.SCA_LP_LOBBY_JOIN:
                {
                    RecvJoinLobby(packet);
                    break;
                }

            case COMM_MSG.SCA_LP_SINGLE_MODE_INFO:
                {
                    RecvSingleModeInfo(packet);
                    break;
                }            

            case COMM_MSG.SCA_LP_MULTI_MODE_INFO:
                {
                    RecvMultiModeInfo(packet);
                    break;
                }

            case COMM_MSG.SCA_LP_SINGLE_MODE_UPDATE:
                {
                    RecvSingleModeUpdate(packet);
                    break;
                }
            case COMM_MSG.SCA_LP_PRACTICE_MODE_UPDATE:
                {
                    RecvTutorialModeUpdate(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_DIA_COUNT:
                {
                    RecvDiaCount(packet);
                    break;
                }

            // Matched on the CSR_NP_PING request ID; RecvPing reads nothing from the body.
            case COMM_MSG.CSR_NP_PING:
                {
                    RecvPing(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_USER_LIST:
                {
                    RecvUserList(packet);
                    break;
                }

            case COMM_MSG.SCA_LP_FIELD_LIST:
                {
                    RecvFieldList(packet);
                    break;
                }
            case COMM_MSG.SCA_LP_MAKE_FIELD:
                {
                    RecvMakeField(packet);
                    break;
                }
            case COMM_MSG.SCA_LP_JOIN_FIELD:
                {
                    // Removed here for every join reply before RecvJoinField runs, so the success
                    // path needs no removal of its own; the failure branches remove the same key
                    // again.
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    RecvJoinField(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_GAME_MONEY_SYNC:
                {
                    RecvGameMoney(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_CHANGE_DEALDER:
                {
                    RecvChangeDealer(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_PLAYING_FIELD_INFO:
                {
                    RecvPlayFieldInfo(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_FIELD_INFO:
                {
                    RecvFieldInfo(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_ADD_USER:
                {
                    RecvAddUser(packet);
                    break;
                }
            case COMM_MSG.SCN_LB_READY_GAME:
                {
                    RecvReadyGame(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_REMOVE_USER:
                {
                    RecvRemoveUser(packet);
                    break;
                }

            case COMM_MSG.SCN_LP_ADD_FIELD:
                {
                    RecvAddField(packet);
                    break;
                }

            case COMM_MSG.SCN_LP_MOD_FIELD:
                {
                    RecvModField(packet);
                    break;
                }

            case COMM_MSG.SCN_LP_MODE_PLAYING_FIELD:
                {
                    RecvModPlayingField(packet);
                    break;
                }

            case COMM_MSG.SCN_LP_DEL_FIELD:
                {
                    RecvDelField(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_GAME_START:
                {
                    RecvGameStart(packet);
                    break;
                }
            case COMM_MSG.SCN_LB_DIST_CARD:
                {
                    RecvDistCard(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_ORDER_CHANGE_CARD:
                {
                    RecvPlayerTurn(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_CHANGE_CARD:
                {
                    RecvChangeCard(packet);
                    break;
                }

            case COMM_MSG.SCN_LB_GAME_RESULT:
                {
                    RecvGameResult(packet);
                    break;
                }

            case COMM_MSG.SCN_LP_MULTI_MODE_UPDATE:
                {
                    RecvMultiModeUpdate(packet);
                    break;
                }
            case COMM_MSG.SCA_LB_LEAVE:
                {
                    RecvLeave(packet);
                    break;
                }
            case COMM_MSG.SCN_LB_RESERVE_QUIT:
                {
                    RecvReserveQuit(packet);
                    break;
                }
            case COMM_MSG.SCA_LP_QUICK_JOIN:
                {
                    RecvQuickJoin(packet);
                    break;
                }
            // Answers the next-game prompt at once: the UI is set ready and CSR_LB_READY_GAME is
            // sent back without player input, the same reply RecvFieldInfo sends.
            case COMM_MSG.SCR_LB_READY_NEXT_GAME:
                {
                    GameUIManager.instance.Ready();

                    SendPacket(COMM_MSG.CSR_LB_READY_GAME);
                    break;
                }
            
            case COMM_MSG.SCA_CP_POST_LIST:
                {
                    RecvPostList(packet);
                    break;
                }
            case COMM_MSG.SCA_CP_POST_CONFIRM:
                {
                    RecvPostConfirm(packet);
                    break;
                }
            
            case COMM_MSG.SCA_CP_POST_COUNT:
                {
                    RecvPostCount(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_TROPHY_LIST:
                {
                    RecvTrophyList(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_TROPHY_CONFIRM:
                {
                    RecvTrophyConfirm(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_TROPHY_COUNT:
                {
                    RecvTrophyCount(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_TROPHY_CONFIRM_COUNT:
                {
                    RecvTrophyConfirmCount(packet);
                    break;
                }

            case COMM_MSG.SCA_AP_GLOBAL_MEMBER_UPDATE:
                {
                    RecvMemberUpdate(packet);
                    break;
                }


            case COMM_MSG.SCA_CP_SHOP_LIST:
                {
                    RecvShopList(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_BUY_ITEM:
                {
                    RecvBuyItem(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_LIST:
                {
                    RecvCharacterList(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_SELL:
                {
                    RecvCharacterSell(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_EQUIP:
                {
                    RecvCharacterEquip(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_GROW_COMPUTE:
                {
                    RecvCharacterGrow(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_SYNTHESIS_COMPUTE:
                {
                    RecvCharacterSynthesis(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_NEW:
                {
                    RecvCharacterNew(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_PACK_LIST:
                {
                    RecvCharacterPackList(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_CHARACTER_PACK_INJECT:
                {
                    RecvCharacterPackInject(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_TILE_PACK_SET:
                {
                    RecvCharacterPackSet(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_RANKING_SINGLE_MY:
                {
                    RecvRankingSingleMy(packet);
                    break;
                }
            case COMM_MSG.SCA_CP_RANKING_SINGLE:
                {
                    RecvRankingSingle(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_RANKING_MULTI_MY:
                {
                    RecvRankingMulTiMy(packet);
                    break;
                }

            case COMM_MSG.SCA_CP_RANKING_MULTI:
                {
                    RecvRankingMulti(packet);
                    break;
                }

            case COMM_MSG.SCA_MACRO_FIELD_CHAT:
                {
                    RecvMacroChat(packet);
                    break;
                }
            case COMM_MSG.SCA_NP_ORDER_DISCONNECT:
                {
                    // A server-ordered disconnect is handled like a network failure.
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.NET_ERROR);
                    break;
                }
            case COMM_MSG.SCA_CLIENT_BOT_MONEY_CHARGE:
                {
                    // This reply carries the new money total, which replaces GameMoney instead of
                    // adding to it.
                    LoginInfo.GameMoney = packet.GetLong();
                    if (TopUIManaer.instance != null)
                    {
                        TopUIManaer.instance.UpdateUI();
                    }
                    break;
                }

            default:
                {
                    // Unknown IDs are logged with their numeric value and otherwise ignored.
                    GD.LOG(TAG, "default" + packet.m_Header.m_nID);
                    break;
                }
        }
        return true;
    }

    /// <summary>
    /// Reply to the practice-mode update. Only result 0 acts, calling the result screen's UpdateUI
    /// with both flags false, the same flags RecvSingleModeUpdate passes for no level change and no
    /// result message; result 1 and any other value do nothing.
    /// </summary>
    static void RecvTutorialModeUpdate(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    ResultUIManager.instance.UpdateUI(false, false);                    
                    break;
                }

            case 1:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Reads nickname, sex and macro number in that order and passes all three to the chat UI.
    /// </summary>
    static void RecvMacroChat(Packet packet)
    {
        string szNickName = packet.GetString();

        short nSex = packet.GetShort();

        int nMacroNum = packet.GetInt();

        ChattingUIManager.instance.RecvMacroChat(szNickName, nSex, nMacroNum);
    }

    /// <summary>
    /// Ranking bodies are not read here: each of the four ranking handlers hands the whole packet
    /// to RankingUIManager, which must read the fields itself.
    /// </summary>
    static void RecvRankingSingleMy(Packet packet)
    {
        RankingUIManager.instance.RecvRankingSingleMy(packet);
    }
    static void RecvRankingSingle(Packet packet)
    {
        RankingUIManager.instance.RecvRankingSingle(packet);
    }

    static void RecvRankingMulTiMy(Packet packet)
    {
        RankingUIManager.instance.RecvRankingMulTiMy(packet);
    }
    static void RecvRankingMulti(Packet packet)
    {
        RankingUIManager.instance.RecvRankingMulti(packet);
    }

    /// <summary>
    /// Only result 0 notifies the tile UI; any other result is dropped without feedback.
    /// </summary>
    static void RecvCharacterPackSet(Packet packet)
    {
        short nResult = packet.GetShort();

        if (nResult == 0)
        {
            TableTileUIManager.instance.RecvCharacterPackSet();
        }
    }

    /// <summary>
    /// Clears the CharacterTicket wait, resets the ticket popup, then reads nCount records of
    /// character number, item class and image URL, forwarding each to the ticket UI.
    /// AddCharacterPackInjectDone runs after the loop even when nCount is zero or negative, since
    /// the loop then makes no passes.
    /// </summary>
    static void RecvCharacterPackInject(Packet packet)
    {
        LoadingCircleManager.instance.RemoveWait("CharacterTicket");

        long nIdx = packet.GetLong();

        short nCount = packet.GetShort();

        CharacterTicketPopupManager.instance.Reset();

        Debug.Log(nCount.ToString());

        for (int i = 0; i < nCount; i++)
        {
            int nCharNum = packet.GetInt();
            int nItemClass = packet.GetInt();
            string szImgUrl = packet.GetString();

            CharacterTicketUIManager.instance.AddCharacterPackInject(nCharNum, nItemClass, szImgUrl);
        }

        CharacterTicketUIManager.instance.AddCharacterPackInjectDone();
    }

    /// <summary>
    /// The type field picks the record layout: type 1 records have eight fields and go to the
    /// character ticket UI, type 2 records have five fields and go to the tile UI. Any other type
    /// reads nothing after the count.
    /// </summary>
    static void RecvCharacterPackList(Packet packet)
    {
        int nType = packet.GetInt();

        short nCount = packet.GetShort();

        if (nType == 1)
        {
            // Only the type 1 branch logs the count.
            GD.LOG(TAG, "Count = " + nCount);
            for (int i = 0; i < nCount; i++)
            {
                long nIdx = packet.GetLong();
                long nCharIdx = packet.GetLong();
                long nSeq = packet.GetLong();
                int nItemClass = packet.GetInt();
                int nCharNum = packet.GetInt();
                string szCreDate = packet.GetString();
                string szImgUrl = packet.GetString();
                string szCode = packet.GetString();

                CharacterTicketUIManager.instance.AddCharacterPackList(nIdx, nCharIdx, nSeq, nItemClass, nCharNum,
                                                                        szCreDate, szImgUrl, szCode);
            }
        }
        else if (nType == 2)
        {
            for (int i = 0; i < nCount; i++)
            {
                long nIdx = packet.GetLong();
                long nClass = packet.GetLong();
                string szName = packet.GetString();
                string szExplanation = packet.GetString();
                string szImgUrl = packet.GetString();

                TableTileUIManager.instance.AddTilePackList(nIdx, nClass, szName, szExplanation, szImgUrl);
            }
        }                
    }

    /// <summary>
    /// Nothing is forwarded unless the result is 0. On success the fields arrive as index, level,
    /// class, then five strings (image, attribute name, attribute code, name, faction image), six
    /// int stats and two prices, and all but the index are passed with the leading type to
    /// CharacterPromotionManager.
    /// </summary>
    static void RecvCharacterSynthesis(Packet packet)
    {
        int nType = packet.GetInt();
        int nResult = packet.GetInt();
        if (nResult == 0)
        {
            long nIdx = packet.GetLong();
            int nLv = packet.GetInt();
            int nItemClass = packet.GetInt();
            string szUrl = packet.GetString();
            string szAttrName = packet.GetString();
            string szAttrCode = packet.GetString();
            string szName = packet.GetString();
            string szFactionUrl = packet.GetString();

            int nPower = packet.GetInt();
            int nHp = packet.GetInt();
            int nUltimate = packet.GetInt();
            int nCounter = packet.GetInt();
            int nExp = packet.GetInt();
            int nNextExp = packet.GetInt();
            long nPrice = packet.GetLong();
            long nSellingPrice = packet.GetLong();

            GD.LOG(string.Empty, szAttrName);

            CharacterPromotionManager.instance.RecvCharacterSynthesis(nType, nLv, nItemClass, szUrl, szAttrName, szAttrCode, szName, szFactionUrl,
                                                                      nPower, nHp, nUltimate, nCounter, nExp, nNextExp, nPrice, nSellingPrice);
        }
    }

    /// <summary>
    /// No result code precedes these fields, so every reply is forwarded. HP arrives after next exp
    /// and before power, and the values are passed to CharacterIntensifyManager in that same
    /// positional order.
    /// </summary>
    static void RecvCharacterGrow(Packet packet)
    {
        int nIdx = packet.GetInt();
        int nLv = packet.GetInt();
        int nNextExp = packet.GetInt();
        int nHp = packet.GetInt();
        int nPower = packet.GetInt();
        int nUltimate = packet.GetInt();
        int nCounter = packet.GetInt();
        long nPrice = packet.GetLong();
        long nSellingPrice = packet.GetLong();

        CharacterIntensifyManager.instance.RecvCharacterGrow(nIdx, nLv, nNextExp, nHp, nPower, nUltimate, nCounter, nPrice, nSellingPrice);
    }

    /// <summary>
    /// Clears the SELL_Character wait, the same key RecvCharacterSell clears, before looking at the
    /// result, so the loading indicator goes away for errors too. On 0 the equipped character index
    /// is read as an int into LoginInfo.nCharIdx and the bag is notified; any nonzero result goes
    /// to CharacterUIManager.SetError.
    /// </summary>
    static void RecvCharacterEquip(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        // remove wait
        LoadingCircleManager.instance.RemoveWait("SELL_Character");

        switch (nResult)
        {
            case 0:
                {
                    LoginInfo.nCharIdx = packet.GetInt();
                    CharacterBagManager.instance.RecvCharacterEquip();
                    break;
                }
            default:
                {
                    CharacterUIManager.instance.SetError(nResult);
                    break;
                }
        }
    }

    /// <summary>
    /// On 0 the reply carries the sale proceeds, which are added to GameMoney rather than replacing
    /// it, e.g. 5000 held plus 1200 received gives 6200. The bag is notified and the top bar
    /// refreshed only when it exists; nonzero results go to CharacterUIManager.SetError.
    /// </summary>
    static void RecvCharacterSell(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        // remove wait
        LoadingCircleManager.instance.RemoveWait("SELL_Character");

        switch (nResult)
        {
            case 0:
                {
                    long lMoney = packet.GetLong();
                    LoginInfo.GameMoney += lMoney;

                    CharacterBagManager.instance.RecvCharacterSell();

                    if (TopUIManaer.instance != null)
                    {
                        TopUIManaer.instance.UpdateUI();
                    }
                    break;
                }

            default:
                {
                    CharacterUIManager.instance.SetError(nResult);
                    break;
                }
        }
    }



    /// <summary>
    /// Both character handlers pass the whole packet to CharacterUIManager, which reads the body
    /// itself.
    /// </summary>
    static void RecvCharacterNew(Packet packet)
    {
        CharacterUIManager.instance.RecvCharacterNew(packet);
    }

    static void RecvCharacterList(Packet packet)
    {
        CharacterUIManager.instance.RecvCharacterList(packet);
    }

    /// <summary>
    /// The item index comes before the result code, so both are read before branching. On 0
    /// StoreManager is notified first, then GameMoney and nCash are replaced by the totals that
    /// follow and the top bar is refreshed with them. Result 90 and every other nonzero code go to
    /// BuyError in the same way.
    /// </summary>
    static void RecvBuyItem(Packet packet)
    {
        long nItemIdx = packet.GetLong();        

        short nResult = packet.GetShort();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        // remove wait
        LoadingCircleManager.instance.RemoveWait("BUY_ITEM");

        switch (nResult)
        {
            case 0:
                {
                    StoreManager.instance.BuyItem();

                    // Money and cash are totals from the server, not deltas.
                    LoginInfo.GameMoney = packet.GetLong();
                    LoginInfo.nCash = packet.GetLong();

                    if (TopUIManaer.instance != null)
                    {
                        TopUIManaer.instance.UpdateUI();
                    }
                    break;
                }

            case 90:
                {
                    StoreManager.instance.BuyError(nResult);
                    break;
                }

            default:
                {
                    StoreManager.instance.BuyError(nResult);
                    break;
                }
        }
    }

    /// <summary>
    /// Reads a member type, then nCount records of fourteen fields each, handing every record to
    /// StoreManager. AddDone and the SHOP_LIST wait removal follow only after all records are read.
    /// </summary>
    static void RecvShopList(Packet packet)
    {
        int nMemType = packet.GetInt();

        short nCount = packet.GetShort();
        for (byte i = 0; i < nCount; i++)
        {
            long nIdx = packet.GetLong();
            string szCode = packet.GetString();
            int nType = packet.GetInt();
            string szName = packet.GetString();
            string szExplanation = packet.GetString();
            int nItemClass = packet.GetInt();
            long lItemSeq = packet.GetLong();
            long lGameMoney = packet.GetLong();
            int nPriceKind = packet.GetInt();
            long lPrice = packet.GetLong();
            string szSenData = packet.GetString();
            string szImgUrl = packet.GetString();
            string szWeb = packet.GetString();
            int nExpiration = packet.GetInt();

            StoreManager.instance.AddStoreItem(nIdx, szCode, nType, szName, szExplanation,
                                                nItemClass, lItemSeq, lGameMoney, nPriceKind, lPrice,
                                                szSenData, szImgUrl, szWeb, nExpiration);
        }

        StoreManager.instance.AddDone();

        LoadingCircleManager.instance.RemoveWait("SHOP_LIST");
    }

    /// <summary>
    /// Clears the MEMBER_UPDATE wait first. On 0 it reads sex and nickname into LoginInfo and calls
    /// JoinManager.RecvOK; codes 1, 2 and every other nonzero value all go to JoinManager.RecvError
    /// with the code.
    /// </summary>
    static void RecvMemberUpdate(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        // remove wait
        LoadingCircleManager.instance.RemoveWait("MEMBER_UPDATE");

        switch (nResult)
        {
            case 0:
                {
                    LoginInfo.nSex = packet.GetShort();                    
                    LoginInfo.sNick = packet.GetString();                    

                    JoinManager.instance.RecvOK();                    
                    break;
                }
            case 1:
                {
                    JoinManager.instance.RecvError(nResult);
                    break;
                }
            case 2:
                {
                    JoinManager.instance.RecvError(nResult);
                    break;
                }
            default:
                {
                    JoinManager.instance.RecvError(nResult);
                    break;
                }
        }
    }

    /// <summary>
    /// The count is always read; it is shown on the lower buttons only when that UI exists.
    /// </summary>
    static void RecvTrophyConfirmCount(Packet packet)
    {
        int nCount = packet.GetInt();               

        if (LowerButtonsUIManager.instance != null)
        {
            LowerButtonsUIManager.instance.SetTrophyCount(nCount);
        }
    }

    static void RecvTrophyCount(Packet packet)
    {
        int nCount = packet.GetInt();
    }


    /// <summary>
    /// Each of nCount records has nine fields passed straight to AchieveManager; the TROPHY_LIST
    /// wait is removed after the loop.
    /// </summary>
    static void RecvTrophyList(Packet packet)
    {
        short nCount = packet.GetShort();
        for (byte i = 0; i < nCount; i++)
        {
            long nIdx = packet.GetLong();
            string szCode = packet.GetString();
            string szName = packet.GetString();
            string szExplanation = packet.GetString();
            long nItemClass = packet.GetLong();
            long lItemSeq = packet.GetLong();
            int nItemKind = packet.GetInt();
            int nCurrValue = packet.GetInt();
            long nComplete = packet.GetLong();

            AchieveManager.instance.AddAchieveItem(nIdx, szCode, szName, szExplanation, nItemClass, lItemSeq, nItemKind, nCurrValue, nComplete);
        }
        LoadingCircleManager.instance.RemoveWait("TROPHY_LIST");
    }

    /// <summary>
    /// Result and trophy index are both read before branching. Only result 0 marks that trophy
    /// confirmed in AchieveManager; every result clears the TROPHY_CONFIRM wait.
    /// </summary>
    static void RecvTrophyConfirm(Packet packet)
    {
        short nResult = packet.GetShort();
        long nIdx = packet.GetLong();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        // remove wait
        LoadingCircleManager.instance.RemoveWait("TROPHY_CONFIRM");

        switch (nResult)
        {
            case 0:
                {
                    AchieveManager.instance.TrophyConfirm(nIdx);
                    break;
                }

            case 1:
                {
                    break;
                }
            case 2:
                {
                    break;
                }

            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// The count is always read; it is shown on the lower buttons only when that UI exists.
    /// </summary>
    static void RecvPostCount(Packet packet)
    {
        int nCount = packet.GetInt();

        if (LowerButtonsUIManager.instance != null)
        {
            LowerButtonsUIManager.instance.SetPostCount(nCount);
        }
    }

    /// <summary>
    /// Each of nCount records holds index, kind, title, content and date and is added to
    /// MailBoxManager; the POST_LIST wait is removed after the loop.
    /// </summary>
    static void RecvPostList(Packet packet)
    {
        short nCount = packet.GetShort();
        for (byte i = 0; i < nCount; i++)
        {
            long nIdx = packet.GetLong();
            long nKind = packet.GetLong();
            string szTitle = packet.GetString();
            string szContent = packet.GetString();
            string szCreDate = packet.GetString();

            MailBoxManager.instance.AddMailItem(nIdx, nKind, szTitle, szContent, szCreDate);
        }

        LoadingCircleManager.instance.RemoveWait("POST_LIST");
    }

    /// <summary>
    /// Result and mail index are both read before branching. Only result 0 removes that item from
    /// MailBoxManager; every result clears the POST_CONFIRM wait.
    /// </summary>
    static void RecvPostConfirm(Packet packet)
    {
        short nResult = packet.GetShort();

        long nIdx = packet.GetLong();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        // remove wait
        LoadingCircleManager.instance.RemoveWait("POST_CONFIRM");

        switch (nResult)
        {
            case 0:
                {
                    MailBoxManager.instance.RemoveItem(nIdx);
                    break;
                }

            case 1:
                {
                    break;
                }
            case 2:
                {
                    break;
                }

            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Result 0 leaves the JOIN_FIELD wait in place for the join reply, whose dispatch removes it.
    /// Codes 1 to 3 clear the wait and show a localized message box; any other code does nothing,
    /// so the wait also stays.
    /// </summary>
    static void RecvQuickJoin(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        switch (nResult)
        {
            case 0:
                {
                    break;
                }

            case 1:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("다른 게임룸에 입장중입니다.")));
                    break;
                }

            case 2:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임방이 없어 입장할 수 없습니다.")));
                    break;
                }

            case 3:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("방을 더 이상 만들 수 없습니다.")));
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Bounds check against GD.g_UserInfos, counted through System.Linq; e.g. with 4 entries, 0 to
    /// 3 pass and 4 fails.
    /// </summary>
    static bool IsUserIndex(int nIdx)
    {
        return nIdx >= 0 && nIdx < GD.g_UserInfos.Count();
    }

    /// <summary>
    /// Also false when GameDealer.instance is null, so handlers can call it before the game scene
    /// exists without a null reference.
    /// </summary>
    static bool IsPlayerIndex(int nIdx)
    {
        return GameDealer.instance != null && nIdx >= 0 && nIdx < GameDealer.instance.PlayerList.Count();
    }

    /// <summary>
    /// The seat must index both the user table and the dealer's player list; if either check fails,
    /// the message is logged and dropped with both left unchanged. The flag is stored in the user
    /// table before the player's exit marker is shown, so the two stay in step.
    /// </summary>
    static void RecvReserveQuit(Packet packet)
    {
        byte nGameIndex = packet.GetByte();
        bool bIsReserveQuit = packet.GetBoolean();

        if (!IsUserIndex(nGameIndex) || !IsPlayerIndex(nGameIndex))
        {
            GD.LOG(TAG, "RecvReserveQuit invalid nGameIndex= " + nGameIndex);
            return;
        }

        GD.g_UserInfos[nGameIndex].bIsReserveQuit = bIsReserveQuit;

        // show exit ui!
        GameDealer.instance.PlayerList[nGameIndex].setExit(bIsReserveQuit);
    }

    /// <summary>
    /// Logs the leave result; no result value changes any state.
    /// </summary>
    static void RecvLeave(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "RecvLeave nResult= " + nResult);

        switch (nResult)
        {
            case 0:
                {
                    break;
                }

            case 1:
                {
                    break;
                }
            case 2:
                {
                    break;
                } 
            case 3:
                {
                    break;
                }
            case 4:
                {
                    break;
                }
            case 5:
                {
                    break;
                }

            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Resets the result screen and calls AddResult on chat, then reads a byte count of player
    /// records. Each record is placed in a result slot by its win type and passed to that slot's UI
    /// manager, and the record for the local HOME seat decides bMeWin. After all records, every
    /// player computes its net, the chat result line is added, GameDealer ends the multiplayer game
    /// and the result screen is redrawn.
    /// </summary>
    static void RecvGameResult(Packet packet)
    {
        bool bMeWin = false;

        ResultUIManager.instance.Reset();
        ChattingUIManager.instance.AddResult();        

        // One flag per result slot, four in all, matching the 0 to 3 clamp below.
        bool[] bOpen = new bool[4];

        byte nPlayerInfo = packet.GetByte();
        for (int i = 0; i < nPlayerInfo; i++)
        {
            string szID = packet.GetString();
            string szNickName = packet.GetString();
            byte nGameIdx = packet.GetByte();
            bool bIsWinner = packet.GetBoolean();
            byte nWinType = packet.GetByte();
            long nGameMoney = packet.GetLong();
            long nNetMoney = packet.GetLong();
            int nPlayTime = packet.GetInt();
            long nEquipItemClass = packet.GetLong();
            short nCharacImg = packet.GetShort();
            short nItemClass = packet.GetShort();
            byte nSuperiorityIndex = packet.GetByte();
            byte nOpenedCardCnt = packet.GetByte();
            // Opened cards are prefixed by a byte count, so record size varies; the inner loop
            // must read them all before the next record begins.
            byte[] nOpenedCard = new byte[nOpenedCardCnt];
            for (int j = 0; j < nOpenedCardCnt; j++)
            {
                nOpenedCard[j] = packet.GetByte();
            }

            GD.LOG(TAG, "strNickName:" + szID +
                              " strNickName:" + nGameIdx +
                              " nWinType:" + nWinType);

            // Slot is win type minus one, clamped to 0..3, then moved down past slots already
            // taken. E.g. win types 1, 3, 3 arrive: the first goes to slot 0, the second to slot
            // 2, and the third finds 2 taken and steps to 1. If every slot down to 0 is taken, the
            // loop stops at 0 and that slot is written again.
            int nRealOrder = Mathf.Clamp(nWinType - 1, 0, 3);
            for (; bOpen[nRealOrder]; nRealOrder--)
            {
                if (nRealOrder == 0)
                    break;
            }

            bOpen[nRealOrder] = true;

            ResultUIManager.instance.m_PlayerUIManagers[nRealOrder].SetValues(szNickName, nGameIdx, nWinType, nGameMoney, nNetMoney, nPlayTime,
                                                                             nItemClass, nSuperiorityIndex, nEquipItemClass, nCharacImg, nOpenedCard);
            // Only the record for the local HOME seat sets bMeWin, true only for win type 1; a
            // seat outside the player list is passed over by IsPlayerIndex.
            if (IsPlayerIndex(nGameIdx) && GameDealer.instance.PlayerList[nGameIdx].m_ePosition == GamePlayer.E_POSITION.HOME)
            {
                if (nWinType == 1)
                {
                    bMeWin = true;
                }
                else
                {
                    bMeWin = false;
                }
            }            
        }

        // Runs for every player after all records are read, so each net uses values from this
        // whole result.
        foreach (GamePlayer player in GameDealer.instance.PlayerList)
        {
            player.CalculateNet();
        }

        ChattingUIManager.instance.AddResultLine();
        GameDealer.instance.EndGameMulti(bMeWin);
        ResultUIManager.instance.UpdateUIMulti();        
    }

    

    /// <summary>
    /// On result 0 reads the acting seat and then either a card set or a no-set flag, and passes
    /// the set to GameDealer; any other result is only logged.
    /// </summary>
    static void RecvChangeCard(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "RecvChangeCard nResult= " + nResult);

        switch (nResult)
        {
            case 0:
                {
                    Jokbo CardSet;
                    byte nGameIndex = packet.GetByte();

                    bool bIsNoJokbo = packet.GetBoolean();

                    bool JokboFind = false;

                    if (bIsNoJokbo == false)
                    {
                        byte MainCardIndex_1 = packet.GetByte();
                        byte MainCardIndex_2 = packet.GetByte();
                        byte RemoveCardCnt = packet.GetByte();

                        GD.LOG(TAG, "RecvChangeCard nCardOutCnt= " + RemoveCardCnt);

                        // The removed-card count also serves as the Jokbo type, e.g. a count of 3
                        // gives E_TYPE value 3, and the same count drives the loop that reads one
                        // card index byte per card.
                        CardSet = new Jokbo((Jokbo.E_TYPE)RemoveCardCnt, 0);

                        
                        for (int i = 0; i < RemoveCardCnt; i++)
                        {
                            byte nCardInt = packet.GetByte();
                            
                            CardSet.Add(Pai.IndexToPai(nCardInt));
                        }                     

                        // The found flag follows the cards only when a set was sent; with no set
                        // it keeps its false default.
                        JokboFind = packet.GetBoolean();
                    }
                    else
                    {
                        // With no set, an empty NONE Jokbo is still passed, so DropPaiNetWork
                        // always gets a non-null set.
                        CardSet = new Jokbo(Jokbo.E_TYPE.NONE, 0);
                    }

                    GD.LOG(TAG, "RecvChangeCard nGameIndex= " + nGameIndex);

                    CardSet.LogInfo();

                    GameDealer.instance.DropPaiNetWork(nGameIndex, CardSet, JokboFind);
                    break;
                }

            default:
                {
                    GD.LOG(TAG, "RecvChangeCard ERROR nResult= " + nResult);
                    break;
                }
        }
    }

    /// <summary>
    /// Reads seat and checkpoint flag and forwards both to GameDealer.PlayerTurn.
    /// </summary>
    static void RecvPlayerTurn(Packet packet)
    {
        byte nGameIndex = packet.GetByte();

        bool bCheckpoint = packet.GetBoolean();

        GameDealer.instance.PlayerTurn(nGameIndex, bCheckpoint);
    }

    /// <summary>
    /// Validates seat and card count before touching the table: the count must fit the seat's
    /// nCardIndex array, e.g. if it holds 14 a count of 15 is logged and dropped. On success the
    /// count is stored and that many card bytes fill the array from index 0, leaving later entries
    /// as they were, and GameDealer deals for that seat.
    /// </summary>
    static void RecvDistCard(Packet packet)
    {
        byte nGameIndex = packet.GetByte();

        bool isCheck = packet.GetBoolean();

        byte nCardCount = packet.GetByte();
        if (!IsUserIndex(nGameIndex) || nCardCount > GD.g_UserInfos[nGameIndex].nCardIndex.Count())
        {
            GD.LOG(TAG, "RecvDistCard invalid nGameIndex= " + nGameIndex + " nCardCount= " + nCardCount);
            return;
        }

        // The loop bound reads the stored count, so it must be written before the loop.
        GD.g_UserInfos[nGameIndex].nCardCount = nCardCount;
        for (int i = 0; i < GD.g_UserInfos[nGameIndex].nCardCount; i++)
        {
            GD.g_UserInfos[nGameIndex].nCardIndex[i] = packet.GetByte();
        }

        GD.LOG(TAG, GD.g_UserInfos[nGameIndex].GetInfoString());

        GameDealer.instance.MultyDistCard(nGameIndex);
    }

    /// <summary>
    /// The result is only logged. The base money is narrowed to int for the tile price, the dealer
    /// resets for a new multiplayer round and a localized start message goes to chat.
    /// </summary>
    static void RecvGameStart(Packet packet)
    {
        short nResult = packet.GetShort();

        long nBaseMoney = packet.GetLong();

        GD.LOG(TAG, "nResult:" + nResult + "  nBaseMoney:" + nBaseMoney);


        GameUIManager.instance.SetTilePrice((int)nBaseMoney);

        GameDealer.instance.MutyGameReset();

        ChattingUIManager.instance.AddChat(MyLocalize.Get("게임을 시작합니다."), false);
    }

    /// <summary>
    /// Result 0 updates money, experience, level and max experience, sets the bonus values and
    /// refreshes the result screen and top bar when they exist; result 1 and any other value do
    /// nothing.
    /// </summary>
    static void RecvSingleModeUpdate(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    LoginInfo.GameMoney = packet.GetLong();

                    long nAcquisitionExp = packet.GetLong();
                    if (GameDealer.instance != null)
                    {
                        // Gained experience is the new total minus the total stored before this
                        // reply, e.g. 1350 after 1200 gives 150; it must be taken before nExpPoint
                        // is overwritten on the next line.
                        GameDealer.instance.PlayerUser.m_GamePlayerInfo.m_Exp = (int)(nAcquisitionExp - LoginInfo.nExpPoint);
                    }
                    LoginInfo.nExpPoint = nAcquisitionExp;

                    short nLevel = packet.GetShort();
                    bool mIsLevelUp = false;
                    // Any change of level, not only an increase, sets the level-up flag.
                    if (LoginInfo.nLevel != nLevel)
                    {
                        LoginInfo.nLevel = nLevel;
                        mIsLevelUp = true;
                    }

                    LoginInfo.nExpMax = packet.GetLong();
                    int mResultMsg = packet.GetInt();

                    int mTicketMsg = packet.GetInt();                    
                    int nGacauseRate = packet.GetInt();
                    int nRandomItemClass = packet.GetInt();
                    long nCharacNum = packet.GetLong();                    
                    long nTicketNum = packet.GetLong();
                    long nTileNum = packet.GetLong();
                    if (ResultUIManager.instance != null)
                    {
                        ResultUIManager.instance.Setbonus(mTicketMsg, nGacauseRate, nRandomItemClass, nCharacNum, nTicketNum, nTileNum);
                    }

                    // The result screen is redrawn only while the game view is active, with the
                    // result-message flag set for any positive value; bonus values above are set
                    // whenever the manager exists.
                    if (ResultUIManager.instance != null && StateManager.instance.m_bGameView)
                    {
                        ResultUIManager.instance.UpdateUI(mIsLevelUp, mResultMsg > 0);
                    }
                    if (TopUIManaer.instance != null)
                    {
                        TopUIManaer.instance.UpdateUI();
                    }
                    break;
                }

            case 1:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Full seat snapshot, sent while a game is in progress. GD.UserInfoReset runs before any entry
    /// is read. Each entry starts with its seat byte, then profile fields, the reserve-quit and
    /// opened-card flags and a byte-counted card list. A bad seat or oversized card count ends the
    /// handler at once, keeping entries read so far and skipping the UI refresh.
    /// </summary>
    static void RecvPlayFieldInfo(Packet packet)
    {
        byte nNewPlayer = packet.GetByte();
        byte nCount = packet.GetByte();

        GD.UserInfoReset();

        for (int i = 0; i < nCount; i++)
        {
            byte nGameIdx = packet.GetByte();
            if (!IsUserIndex(nGameIdx))
            {
                GD.LOG(TAG, "RecvPlayFieldInfo invalid nGameIdx= " + nGameIdx);
                return;
            }
            // The seat byte is stored into the entry too, so later handlers such as RecvRemoveUser
            // can compare it with PlayRoomInfo.nMyIndex.
            GD.g_UserInfos[nGameIdx].nGameIndex = nGameIdx;            

            GD.g_UserInfos[nGameIdx].strID = packet.GetString();
            GD.g_UserInfos[nGameIdx].strNickName = packet.GetString();
            GD.g_UserInfos[nGameIdx].nMoney = packet.GetLong();
            GD.g_UserInfos[nGameIdx].nLevel = packet.GetShort();
            GD.g_UserInfos[nGameIdx].nSex = packet.GetShort();
            GD.g_UserInfos[nGameIdx].strPhotoUrl = packet.GetString();
            GD.g_UserInfos[nGameIdx].nPlayStartTime = packet.GetLong();
            GD.g_UserInfos[nGameIdx].bIsJoiner = packet.GetBoolean();
            GD.g_UserInfos[nGameIdx].bIsReserveQuit = packet.GetBoolean();
            GD.g_UserInfos[nGameIdx].bIsOpenedCard = packet.GetBoolean();
            GD.g_UserInfos[nGameIdx].strCharImg = packet.GetString();
            GD.g_UserInfos[nGameIdx].nItemClass = packet.GetInt();
            byte nCardCount = packet.GetByte();
            // Checked before the count is stored, so nCardCount never exceeds the array length.
            if (nCardCount > GD.g_UserInfos[nGameIdx].nCardIndex.Count())
            {
                GD.LOG(TAG, "RecvPlayFieldInfo invalid nCardCount= " + nCardCount);
                return;
            }
            GD.g_UserInfos[nGameIdx].nCardCount = nCardCount;

            for (int j = 0; j < GD.g_UserInfos[nGameIdx].nCardCount; j++)
            {
                GD.g_UserInfos[nGameIdx].nCardIndex[j] = packet.GetByte();
            }

            GD.LOG(TAG, GD.g_UserInfos[nGameIdx].GetInfoString());
        }
        GameUIManager.instance.ResetMultiInfo();
        GameUIManager.instance.UpdateMultiInfo();
    }

    /// <summary>
    /// Same layout as the playing-field snapshot but without the reserve-quit and opened-card flags
    /// and the card list. After refreshing the multi UI it marks the player ready and sends
    /// CSR_LB_READY_GAME straight back; an invalid seat returns before that, so no ready is sent.
    /// </summary>
    static void RecvFieldInfo(Packet packet)
    {
        byte nCount = packet.GetByte();
        
        GD.UserInfoReset();                

        for (int i = 0; i < nCount; i++)
        {
            byte nGameIdx = packet.GetByte();
            if (!IsUserIndex(nGameIdx))
            {
                GD.LOG(TAG, "RecvFieldInfo invalid nGameIdx= " + nGameIdx);
                return;
            }
            GD.g_UserInfos[nGameIdx].nGameIndex = nGameIdx;

            GD.g_UserInfos[nGameIdx].strID = packet.GetString();
            GD.g_UserInfos[nGameIdx].strNickName = packet.GetString();
            GD.g_UserInfos[nGameIdx].nMoney = packet.GetLong();
            GD.g_UserInfos[nGameIdx].nLevel = packet.GetShort();
            GD.g_UserInfos[nGameIdx].nSex = packet.GetShort();
            GD.g_UserInfos[nGameIdx].strPhotoUrl = packet.GetString();
            GD.g_UserInfos[nGameIdx].nPlayStartTime = packet.GetLong();
            GD.g_UserInfos[nGameIdx].bIsJoiner = packet.GetBoolean();
            GD.g_UserInfos[nGameIdx].strCharImg = packet.GetString();
            GD.g_UserInfos[nGameIdx].nItemClass = packet.GetInt();

            GD.LOG(TAG, GD.g_UserInfos[nGameIdx].GetInfoString());
        }

        GameUIManager.instance.ResetMultiInfo();
        GameUIManager.instance.UpdateMultiInfo();
        GameUIManager.instance.Ready();

        SendPacket(COMM_MSG.CSR_LB_READY_GAME);
    }

    /// <summary>
    /// ReSet clears the seat before the new user's fields are read in, so no value from a previous
    /// occupant survives. A join sound plays, only that seat is refreshed in the UI, and then Ready
    /// runs.
    /// </summary>
    static void RecvAddUser(Packet packet)
    {
        byte nGameIdx = packet.GetByte();

        if (!IsUserIndex(nGameIdx))
        {
            GD.LOG(TAG, "RecvAddUser invalid nGameIdx= " + nGameIdx);
            return;
        }

        GD.g_UserInfos[nGameIdx].ReSet();
        GD.g_UserInfos[nGameIdx].nGameIndex = nGameIdx;
        GD.g_UserInfos[nGameIdx].strID = packet.GetString();
        GD.g_UserInfos[nGameIdx].strNickName = packet.GetString();
        GD.g_UserInfos[nGameIdx].nMoney = packet.GetLong();
        GD.g_UserInfos[nGameIdx].nLevel = packet.GetShort();
        GD.g_UserInfos[nGameIdx].nSex = packet.GetShort();
        GD.g_UserInfos[nGameIdx].strPhotoUrl = packet.GetString();
        GD.g_UserInfos[nGameIdx].nPlayStartTime = packet.GetLong();
        GD.g_UserInfos[nGameIdx].bIsJoiner = packet.GetBoolean();
        GD.g_UserInfos[nGameIdx].strCharImg = packet.GetString();
        GD.g_UserInfos[nGameIdx].nItemClass = packet.GetInt();

        GameSoundManager.instance.PlayOneShot(E_SOUND.SND_OTHER_PLAYER_IN);

        GameUIManager.instance.UpdateMultiInfo(GD.g_UserInfos[nGameIdx]);

        GD.LOG(TAG, GD.g_UserInfos[nGameIdx].GetInfoString());

        GameUIManager.instance.Ready();
    }

    /// <summary>
    /// Only logs the seat that became ready; no state changes.
    /// </summary>
    static void RecvReadyGame(Packet packet)
    {
        byte nGameIdx = packet.GetByte();

        GD.LOG(TAG, "nGameIndex:" + nGameIdx);
    }

    /// <summary>
    /// Drops an out-of-range seat after logging it. When GameUIManager exists, the user is removed
    /// from the UI, and Ready runs only when the removed entry's stored seat differs from
    /// PlayRoomInfo.nMyIndex.
    /// </summary>
    static void RecvRemoveUser(Packet packet)
    {
        byte nGameIdx = packet.GetByte();

        if (!IsUserIndex(nGameIdx))
        {
            GD.LOG(TAG, "RecvRemoveUser invalid nGameIdx= " + nGameIdx);
            return;
        }

        if (GameUIManager.instance != null)
        {
            GameUIManager.instance.RemoveUser(GD.g_UserInfos[nGameIdx]);

            if (GD.g_UserInfos[nGameIdx].nGameIndex != PlayRoomInfo.nMyIndex)
            {
                GameUIManager.instance.Ready();
            }            
        }
        
        GD.LOG(TAG, "nGameIndex:" + nGameIdx);        
    }
    
    /// <summary>
    /// Stores the dealer seat byte in PlayRoomInfo and logs it.
    /// </summary>
    static void RecvChangeDealer(Packet packet)
    {
        PlayRoomInfo.nDealerIdx = packet.GetByte();

        GD.LOG(TAG, "nDealerIdx :" + PlayRoomInfo.nDealerIdx);
    }

    /// <summary>
    /// Result 0 replaces GameMoney with the synced total and refreshes the top bar when it exists;
    /// other results do nothing.
    /// </summary>
    static void RecvGameMoney(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    LoginInfo.GameMoney = packet.GetLong();

                    if (TopUIManaer.instance != null)
                    {
                        TopUIManaer.instance.UpdateUI();
                    }
                    break;
                }

            case 1:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// On 0 reads seven statistics into SingleModeInfo in wire order, refreshes SingleUIManager
    /// when it exists and logs the result; other results do nothing.
    /// </summary>
    static void RecvSingleModeInfo(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    SingleModeInfo.nGameCount = packet.GetInt();
                    SingleModeInfo.nWinCount = packet.GetInt();
                    SingleModeInfo.nWinningCount = packet.GetInt();
                    SingleModeInfo.nTraining = packet.GetShort();
                    SingleModeInfo.DestroyCount = packet.GetShort();
                    SingleModeInfo.nDestroyTotal = packet.GetShort();
                    SingleModeInfo.nTotalGameMoney = packet.GetLong();

                    if (SingleUIManager.instance != null)
                    {
                        SingleUIManager.instance.UpdateUI();
                    }

                    GD.LOG(TAG, SingleModeInfo.GetInfoString());
                    break;
                }

            case 1:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// On 0 reads five statistics into MultiModeInfo, refreshes MultiUIManager when it exists and
    /// logs the result; other results do nothing.
    /// </summary>
    static void RecvMultiModeInfo(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    MultiModeInfo.nGameCount = packet.GetInt();
                    MultiModeInfo.nWinCount = packet.GetInt();
                    MultiModeInfo.nWinningCount = packet.GetInt();
                    MultiModeInfo.nRankingScore = packet.GetInt();
                    MultiModeInfo.nRanking = packet.GetInt();

                    if (MultiUIManager.instance != null)
                    {
                        MultiUIManager.instance.UpdateUI();
                    }

                    GD.LOG(TAG, MultiModeInfo.GetInfoString());
                    break;
                }

            case 1:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// On 0 replaces money, experience, level, max experience and winning counts in LoginInfo, then
    /// passes level-up, result-message and bonus values to ResultUIManager, which must exist here
    /// since it is not null-checked, and refreshes the top bar and multi UI when present.
    /// </summary>
    static void RecvMultiModeUpdate(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    LoginInfo.GameMoney = packet.GetLong();

                    LoginInfo.nExpPoint = packet.GetLong();

                    // The level before the update is kept so Setbonus learns whether it changed,
                    // e.g. 4 then 5 gives true.
                    short nLevel = LoginInfo.nLevel;
                    LoginInfo.nLevel = packet.GetShort();

                    LoginInfo.nExpMax = packet.GetLong();

                    int mResultMsg = packet.GetInt();

                    LoginInfo.nWinningCount = packet.GetInt();
                    LoginInfo.nBackupWinningCount = packet.GetInt();

                    int mTicketMsg = packet.GetInt();                    
                    int nGacauseRate = packet.GetInt();
                    int nRandomItemClass = packet.GetInt();
                    long nCharacNum = packet.GetLong();                    
                    long nTicketNum = packet.GetLong();
                    long nTileNum = packet.GetLong();
                    // The result-message flag is set only for exactly 1, while the single-mode
                    // update accepts any positive value.
                    ResultUIManager.instance.Setbonus(nLevel != LoginInfo.nLevel ? true : false, mResultMsg == 1 ? true : false,
                                                        mTicketMsg, nGacauseRate, nRandomItemClass, nCharacNum, nTicketNum, nTileNum);

                    GD.LOG(TAG, LoginInfo.GetInfoString());

                    if (TopUIManaer.instance != null)
                    {
                        TopUIManaer.instance.UpdateUI();
                    }

                    if (MultiUIManager.instance != null)
                    {
                        MultiUIManager.instance.UpdateUI();
                    }                    

                    GD.LOG(TAG, MultiModeInfo.GetInfoString());
                    break;
                }

            case 1:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Result 0 fills PlayRoomInfo and starts the multiplayer game; the JOIN_FIELD wait was already
    /// removed in ProcessReceiveData. Every nonzero code removes the wait again and shows a
    /// localized message box, with codes 5, 7 and the default sharing one message and 3 and 6
    /// sharing another.
    /// </summary>
    static void RecvJoinField(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    // Room fields in wire order: base money, room number, own seat byte, next-over
                    // money and lock flag; nMyIndex is the seat RecvRemoveUser compares against.
                    PlayRoomInfo.nBaseMoney = packet.GetLong();
                    PlayRoomInfo.nNumber = packet.GetShort();
                    PlayRoomInfo.nMyIndex = packet.GetByte();
                    PlayRoomInfo.nNextOverMoney = packet.GetLong();

                    PlayRoomInfo.bLock = packet.GetBoolean();

                    GD.LOG(TAG, PlayRoomInfo.GetInfoString());

                    MainUIManager.instance.MultyGameStart();
                    break;
                }
            case 1:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("유저가 꽉 차서 입장할 수 없습니다.")));
                    break;
                }

            case 2:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    // Code 2 carries a money value that must be read in order even though only the
                    // message follows.
                    long nGameMoney = packet.GetLong();
                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임머니가 부족하여 입장할 수 없습니다.")));
                    break;
                }
            case 3:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임방이 없어 입장할 수 없습니다.")));
                    break;
                }
            case 4:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("다른 게임룸에 입장중입니다.")));
                    break;
                }
            case 5:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임룸에 입장할 수 없습니다.")));
                    break;
                }

            case 6:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임방이 없어 입장할 수 없습니다.")));
                    break;
                }

            case 7:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임룸에 입장할 수 없습니다.")));
                    break;
                }

            case 8:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("방이 잠겨있습니다.")));
                    break;
                }

            default:
                {
                    // remove wait
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임룸에 입장할 수 없습니다.")));
                    break;
                }
        }

    }

    /// <summary>
    /// Result 0 does nothing here and leaves the JOIN_FIELD wait for the join reply. Every other
    /// code clears the wait and shows a localized message; code 2 also carries an amount that is
    /// read and logged first.
    /// </summary>
    static void RecvMakeField(Packet packet)
    {
        short nResult = packet.GetShort();

        GD.LOG(TAG, "nResult =" + nResult);

        switch (nResult)
        {
            case 0:
                {
                    break;
                }
            case 1:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("유저가 꽉 차서 입장할 수 없습니다.")));
                    break;
                }
            case 2:
                {
                    long nMoney = packet.GetLong();

                    GD.LOG(TAG, nMoney.ToString());

                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임머니가 부족하여 입장할 수 없습니다.")));
                    break;
                }
            case 3:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임룸에 입장할 수 없습니다.")));
                    break;
                }
            case 4:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("다른 게임룸에 입장중입니다.")));
                    break;
                }
            case 5:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임룸에 입장할 수 없습니다.")));
                    break;
                }

            default:
                {
                    LoadingCircleManager.instance.RemoveWait("JOIN_FIELD");

                    MessageBoxManager.instance.AddMessage(new BoxMessage(MyLocalize.Get("게임룸에 입장할 수 없습니다.")));
                    break;
                }
                
        }
    }

    /// <summary>
    /// Field list, add, modify, playing-modify and delete replies all hand the whole packet to
    /// ChannelManager.RecvFieldPacket, which reads the body itself.
    /// </summary>
    static void RecvFieldList(Packet packet)
    {
        ChannelManager.instance.RecvFieldPacket(packet);
    }

    static void RecvAddField(Packet packet)
    {
        ChannelManager.instance.RecvFieldPacket(packet);
    }

    static void RecvModPlayingField(Packet packet)
    {
        ChannelManager.instance.RecvFieldPacket(packet);
    }

    static void RecvModField(Packet packet)
    {
        ChannelManager.instance.RecvFieldPacket(packet);
    }

    static void RecvDelField(Packet packet)
    {
        ChannelManager.instance.RecvFieldPacket(packet);
    }

    /// <summary>
    /// Nested counts: channels, then rooms per channel, then users per room, each user as seat
    /// byte, ID and money. Entries are only logged.
    /// </summary>
    static void RecvUserList(Packet packet)
    {
        short nChannelCount = packet.GetShort();
        for (short i = 0; i < nChannelCount; i++)
        {
            short nRoomCount = packet.GetShort();
            for (short j = 0; j < nRoomCount; j++)
            {
                short nUserCount = packet.GetShort();
                for (byte k = 0; k < nUserCount; k++)
                {
                    byte nSeatPosition = packet.GetByte();
                    string strID = packet.GetString();
                    long nGameMoney = packet.GetLong();

                    string strlog = strID + " - " + nGameMoney.ToString();
                    GD.LOG(TAG, "RecvUserList :" + strlog);
                }
            }
        }
    }

    static void RecvPing(Packet packet)
    {
    }

    /// <summary>
    /// On 0 reads a channel count and one long per channel, logging each. Any nonzero code ends the
    /// game: code 4 uses the connect-check message and every other code the login-failure message.
    /// </summary>
    static void RecvJoinLobby(Packet packet)
    {        
        short nError = packet.GetShort();

        switch (nError)
        {
            case 0:
                {
                    short nChannelCnt = packet.GetShort();

                    GD.LOG(TAG, "JoinLobby nChannelCnt = " + nChannelCnt);

                    for (short i = 0; i < nChannelCnt; i++)
                    {
                        // The long is read inside the log call, so removing this line would leave
                        // the channel values unread.
                        GD.LOG(TAG, "EnterChannel" + i + " = " + packet.GetLong());
                    }
                    break;
                }
            case 1:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_FAIL);
                    GD.LOG(TAG, "JoinLobby error number = " + nError);
                    break;
                }
            case 2:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_FAIL);
                    GD.LOG(TAG, "JoinLobby error number = " + nError);
                    break;
                }
            case 3:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_FAIL);
                    GD.LOG(TAG, "JoinLobby error number = " + nError);
                    break;
                }
            case 4:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_CONNECT_CHECK);
                    GD.LOG(TAG, "JoinLobby error number = " + nError);
                    break;
                }
            default:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_FAIL);
                    GD.LOG(TAG, "JoinLobby error number = " + nError);
                    break;
                }
        }
    }

    /// <summary>
    /// Replaces nCash with the received count, narrowed to int, and refreshes the top bar when it
    /// exists.
    /// </summary>
    static void RecvDiaCount(Packet packet)
    {
        GD.LOG(TAG, "RecvDiaCount(Packet packet)");
        long nCount = packet.GetLong();

        LoginInfo.nCash = (int)nCount;

        if (TopUIManaer.instance != null)
        {
            TopUIManaer.instance.UpdateUI();
        }

        GD.LOG(TAG, "DiaCount = " + nCount);
    }

    /// <summary>
    /// Reads each notice's message, time and type byte in that order and logs them.
    /// </summary>
    static void RecvNoticeList(Packet packet)
    {
        GD.LOG(TAG, "RecvNoticeList(Packet packet)");
        short nNoticeCount = packet.GetShort();

        GD.LOG(TAG, "nNoticeCount = " + nNoticeCount);                

        for (short i = 0; i < nNoticeCount; i++)
        {
            string sMessge = packet.GetString();
            string sTime = packet.GetString();
            byte nType = packet.GetByte();
            GD.LOG(TAG, "sMessge = " + sMessge);
            GD.LOG(TAG, "sTime = " + sTime);
            GD.LOG(TAG, "nType = " + nType);

            sMessge = sMessge.Replace("\r", " ");
        }        
    }    


    /// <summary>
    /// Scans entries of game code, IP and port. The first whose code equals GD.g_GameCode sets
    /// ServerInfo, closes the master socket and connects the game socket, then returns false at
    /// once with later entries left unread. With no match it returns true and the master socket
    /// stays open.
    /// </summary>
    static bool RecvGameList(Packet packet)
    {
        GD.LOG(TAG, "RecvCheckID(Packet packet)");
        byte nCount = packet.GetByte();
        for (byte i = 0; i < nCount; i++)
        {
            string sGameCode = packet.GetString();
            string GameIP = packet.GetString();
            short GamePort = packet.GetShort();

            GD.LOG(TAG, "login ok sGameCode = " + sGameCode);
            GD.LOG(TAG, "login ok sGameIP = " + GameIP);
            GD.LOG(TAG, "login ok nGamePort = " + GamePort);

            if (sGameCode.Equals(GD.g_GameCode))
            {
                ServerInfo.GameIP = GameIP;
                ServerInfo.GamePort = GamePort;

                // Order matters: the game address is stored before ConnectGameServer reads
                // ServerInfo, and the master socket is closed first so ReceveMaster finds it null
                // from then on.
                CloseMasterServer();
                ConnectGameServer();

                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Result 0 asks the still-open master socket for the game list. Every other code is only
    /// logged with a label; the game is not ended and nothing is retried.
    /// </summary>
    static void RecvCheckID(Packet packet)
    {
        GD.LOG(TAG, "RecvCheckID(Packet packet)");
        short nError = packet.GetShort();

        switch (nError)
        {
            case 0:
                {
                    // Sent on the master socket directly, because the game socket is not connected
                    // yet at this stage.
                    masterSocket.SendPacket(COMM_MSG.CSR_LP_GAME_LIST);                    
                    break;
                }
            case 1:
                {
                    GD.LOG(TAG, "login error number = " + nError + "  LOGIN_FAIL ");
                    break;
                }
            case 2:
                {
                    GD.LOG(TAG, "login error number = " + nError + "  GAMING");
                    break;
                }
            case 3:
                {
                    GD.LOG(TAG, "login error number = " + nError + "  NOT_ENOUGH_BET ");
                    break;
                }
            case 4:
                {                    
                    GD.LOG(TAG, "login error number = " + nError + "  IP_NOT_ALLOWED");
                    break;
                }
            case 5:
                {
                    GD.LOG(TAG, "login error number = " + nError + "  ID_NOT_PERMITTED");
                    break;
                }
            case 6:
                {
                    GD.LOG(TAG, "login error number = " + nError + "  SERVER_MAINTENANCE ");
                    break;
                }
            case 7:
                {
                    GD.LOG(TAG, "login error number = " + nError + "  BLOCKEN_VERSION ");
                    break;
                }
            default:
                {                    
                    GD.LOG(TAG, "login error number = " + nError + "  NETWORK_ERROR");
                    break;
                }
        }
    }
    
    /// <summary>
    /// On 0 fills LoginInfo in wire order, refreshes the top bar and table theme, then branches on
    /// nSex. Codes 1 to 8 each end the game with their own message, and any other nonzero code is
    /// only logged.
    /// </summary>
    static void RecvGameLogin(Packet packet)
    {
        GD.LOG(TAG, "RecvGameLogin(Packet packet)");

        short nError = packet.GetShort();

        switch (nError)
        {
            case 0:
                {
                    LoginInfo.sID = packet.GetString();
                    LoginInfo.sNick = packet.GetString();
                    LoginInfo.nSeq = packet.GetLong();
                    LoginInfo.nKind = packet.GetShort();
                    LoginInfo.nSex = packet.GetShort();
                    LoginInfo.nFreeGoldCharge = packet.GetShort();
                    LoginInfo.nCharIdx = packet.GetLong();
                    LoginInfo.sCharImg = packet.GetString();
                    LoginInfo.nItemClass = packet.GetInt();
                    LoginInfo.Tile = packet.GetLong();
                    LoginInfo.GameMoney = packet.GetLong();
                    LoginInfo.nCash = packet.GetLong();
                    LoginInfo.nExpPoint = packet.GetLong();
                    LoginInfo.nLevel = packet.GetShort();
                    LoginInfo.nExpMax = packet.GetLong();
                    LoginInfo.sWeb = packet.GetString();
                    LoginInfo.nIDType = packet.GetByte();
                    LoginInfo.Table = packet.GetLong();
                    GD.LOG(TAG, LoginInfo.GetInfoString());

                    // TopUIManaer.instance is used here without a null check, unlike the other
                    // handlers that refresh the top bar.
                    TopUIManaer.instance.UpdateUI();

                    TableUIManager.instance.SetTableThema();

                    // nSex 0 opens JoinManager instead of joining the lobby; RecvMemberUpdate
                    // later writes nSex from its success reply.
                    if (LoginInfo.nSex == 0)
                    {
                        JoinManager.instance.Show();
                    }
                    else
                    {
                        SendLobbyJoin();
                    }
                    break;
                }
            case 1:
                {
                    GD.LOG(TAG, "login error number = " + nError);
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_FAIL);
                    break;
                }
            case 2:
                {
                    GD.LOG(TAG, "login error number = " + nError);
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_CONNECT_CHECK);
                    break;
                }
            case 3:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_NOT_ENOUGH_BET);
                    GD.LOG(TAG, "login error number = " + nError);
                    break;
                }
            case 4:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_IP_NOT_ALLOWED);
                    GD.LOG(TAG, "login error number = " + nError);
                    break;
                }
            case 5:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_ID_NOT_PERMITTED);
                    GD.LOG(TAG, "login error number = " + nError);
                    break;
                }
            case 6:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_BLOCKEN_VERSION);
                    GD.LOG(TAG, "login error number = " + nError);
                    break;
                }
            case 7:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_MISS_VERSION);
                    GD.LOG(TAG, "login error number = " + nError);                    
                    break;
                }
            case 8:
                {
                    MessageBoxManager.instance.ExitGame(E_MESSAGE.LOGIN_ERROR_AREADY_LOGIN);
                    GD.LOG(TAG, "login error number = " + nError);
                    break;
                }
            default:
                {
                    GD.LOG(TAG, "login error number = " + nError);
                    break;
                }
        }
    }

    /// <summary>
    /// Closes and drops both sockets, each only when present, so it also works after
    /// CloseMasterServer already cleared masterSocket. It leaves m_LoginOk and bConnented as they
    /// were.
    /// </summary>
    public static void Destroy()
    {
        if (null != masterSocket)
        {
            masterSocket.Close();
            masterSocket = null;
        }

        if (null != gameSocket)
        {
            gameSocket.Close();
            gameSocket = null;
        }
        GD.LOG(TAG, "SocketManager was destroyed");
    }
}
