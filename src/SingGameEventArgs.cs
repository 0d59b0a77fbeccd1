using System;

/// <summary>
/// A message of the single-player game, passed between the dealer and the players through
/// GameDealer.SendSingleGameEvent. Its direction follows from its id.
/// </summary>
public class SingGameEventArgs : EventArgs
{
    /// <summary>
    /// P_D: player to dealer. D_P: dealer to one player (m_Player). D_PS: dealer to all players.
    /// </summary>
    public enum E_TYPE
    {
        P_D,
        D_P,
        D_PS,
    }

    public enum E_ID
    {
        FIRST_START,
        TURN_START,
        TURN_DONE,
        TURN_DONE_ALLPASS,
        GAME_END,
    }

    /// <summary>
    /// For TURN_DONE and TURN_DONE_ALLPASS the play (a NONE combination for a pass); for
    /// TURN_START the combination to beat.
    /// </summary>
    public Jokbo m_Jokbo;
    public GamePlayer m_Player;

    public E_ID eId { get; set; }
    public string Message { get; set; }

    /// <summary>
    /// A player's id can change after construction (TURN_DONE to TURN_DONE_ALLPASS), so the
    /// direction is read from the id each time.
    /// </summary>
    public E_TYPE eTYPE
    {
        get
        {
            switch (eId)
            {
                case E_ID.FIRST_START:
                case E_ID.TURN_START:
                    return E_TYPE.D_P;
                case E_ID.TURN_DONE:
                case E_ID.TURN_DONE_ALLPASS:
                    return E_TYPE.P_D;
                default:
                    return E_TYPE.D_PS;
            }
        }
    }

    public SingGameEventArgs(E_ID id)
    {
        eId = id;
        Message = string.Empty;
    }

    public override string ToString()
    {
        return string.Format("SingGameEventArgs {0} {1} {2}", eTYPE, eId, Message);
    }
}
