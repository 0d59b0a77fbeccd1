using System.Linq;
using UnityEngine;
using Xunit;

// Issue 9 jobs: start, log in, lobby.
public class LoginJobTests
{
    [Fact]
    public void GuestLoginReachesTheLobbyWithTheServersNumbers()
    {
        Harness.Start();
        Harness.LoginAsGuest("Kim");
        string screen = Harness.Screen();
        Assert.Contains("Text_NickName: Kim", screen);
        Assert.Contains("Panel_Money = " + LoginInfo.GameMoney, screen);
        Assert.True(LoginInfo.GameMoney > 0);
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }
}
