namespace GooglePlayGames.BasicApi
{
    // This is similar to MatchDelegate but just for invites.

    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// Handlers get the invitation plus a flag saying whether to accept it automatically.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation,
                bool shouldAutoAccept);
}
