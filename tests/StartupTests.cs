/*
 * Runs the game's start-up in the test harness and checks what the loaders bring in from the
 * pages. The Korean run fills the server, stage, AI, ranking and banner data and shows the login
 * screen. A web base pointed at a closed port ends in the network error message, with the server
 * info still unloaded. A guest login hides the splash loading image and its dots, and a Chinese
 * locale yields the Chinese AI names and banner pictures. Each test starts the harness, then waits
 * with Harness.Until until the loaders' m_bInited flags or the screen text match.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The start-up brings up the login screen and each loader's page arrives from the server stand-in.
public class StartupTests
{
    [Fact]
    public void StartUpLoadsEveryPageThroughTheWebSetting()
    {
        Harness.Start("Korean");
        Harness.Until(() => ServerInfoLoader.m_bInited && StageInfoLoader.m_bInited && AIInfoLoader.m_bInited
                            && RankingInfoLoader.m_bInited && BannerUIManager.instance.m_bInited, 10, "the five pages");

        Assert.Equal("127.0.0.1", ServerInfo.MasterIP);
        Assert.Equal(Harness.Server.TcpPort, ServerInfo.MasterPort);
        Assert.True(GD.g_StageInfo.Count > 1);          // stage 0 is the client's own, the rest are the page's
        Assert.True(GD.g_AIInfo.Count >= 12);
        Assert.NotEmpty(GD.g_RankingInfo);
        Assert.NotEmpty(Object.FindObjectsOfType<BannerItem>());
        Assert.Contains("[Login] LoginManager", Harness.Screen());
        Assert.Equal("네트워크 오류입니다.", MyLocalize.Get("네트워크 오류입니다."));  // the Korean column of Localize.xml
    }

    [Fact]
    public void AServerInfoPageThatCannotBeHadEndsInTheNetworkError()
    {
        Harness.Start();
        // Port 0 lets the system pick a free port, and GAME_WEB_BASE is pointed at that port.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        System.Environment.SetEnvironmentVariable("GAME_WEB_BASE", "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
        closed.Stop();                                   // nothing answers the pages' requests there
        Harness.Until(() => Harness.Screen().Contains("Text_Message: Network error."), 5, "the network error");
        Assert.False(ServerInfoLoader.m_bInited);
        // Only engine errors whose message mentions AndroidJava are allowed here, and any other
        // error fails the test.
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void TheLoadingDotsGoWithTheSplash()
    {
        Harness.Start();
        Harness.Until(() => ServerInfoLoader.m_bInited && StageInfoLoader.m_bInited && AIInfoLoader.m_bInited, 10, "the loaders");
        // Time.time * 4 % 4 counts quarter seconds within each second, so at 2.8 s it is 11.2 % 4
        // = 3.2, which passes the wait.
        Harness.Until(() => Time.time * 4 % 4 >= 3, 2, "the dots' last quarter second");
        Command.Run("LoginManager.OnClickGuest");
        UnityEngine.UI.Image loading = Object.FindObjectOfType<SplashLoading>().GetComponent<UnityEngine.UI.Image>();
        // The loop runs at most 2000 frames with 5 ms between them before the assertion below
        // decides.
        for (int i = 0; i < 2000 && loading.enabled; i++) { Engine.Frame(0); System.Threading.Thread.Sleep(5); } // the clock held, all three dots lit, until the login answers
        Assert.False(loading.enabled);
        Assert.DoesNotContain(new[] { 1, 2, 3 }, i => loading.transform.Find("Image_Point" + i).GetComponent<UnityEngine.UI.Image>().enabled);
    }

    [Fact]
    public void AChineseDeviceAsThePlatformReportsItGetsTheChinesePages()
    {
        Harness.Start("ChineseSimplified");
        Harness.Until(() => AIInfoLoader.m_bInited && BannerUIManager.instance.m_bInited, 10, "the pages");
        Assert.Equal("李伟", GD.g_AIInfo[0].m_Name);
        Harness.Until(() => Harness.Screen().Contains("Image_Banner: picture " + System.Environment.GetEnvironmentVariable("GAME_WEB_BASE") + "/banner1_zh.png"), 10, "the Chinese banners");
    }
}
