/*
 * Tests the mailbox, the trophy list and the ranking panels after a guest login, reading rows from
 * the Screen dump and from live components. The expected counts and amounts come from the server's
 * data: three mails worth 10,000 gold and 5 dia plus a ticket, a 5,000-gold trophy, and five
 * ranking rows. Rewards reach LoginInfo and the money panels only after the panel closes, so each
 * test waits for the sync after closing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Mailbox, trophies and ranking, from the README's start with typed taps (the server stand-in's
// data/mail.txt, trophies.txt, ranking.txt and web/rankreward.xml give the rows).
public class MailJobTests
{
    /// <summary>
    /// Resolves a spec such as AchieveItem[0] with Command.Find, the same form the typed lines use,
    /// and reports the child's own activeSelf, ignoring whether its parents are active.
    /// </summary>
    static bool Active(string spec, string path) { return Command.Find(spec).transform.Find(path).gameObject.activeSelf; }

    static void NoErrors() { Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava")); }

    [Fact]
    public void MailIsListedReceivedAndPaysOnClose()
    {
        Harness.Start();
        Harness.LoginAsGuest("MailMia");
        long gold = LoginInfo.GameMoney;
        long dia = LoginInfo.nCash;
        // The lobby's mail badge counts the three unreceived mails before the box is opened.
        Assert.Contains("Button_Message/Panel_Counter = 3", Harness.Screen());

        Harness.Do("StateManager.OpenMailBox");
        Harness.Until(() => Harness.Screen().Contains("Text_MailCount: 3"), 10, "the mail list");
        Assert.Contains("Text_Title: Welcome", Harness.Screen());
        // The icon sprite names follow the listed order: gold, dia, then the set item.
        Assert.Equal(new[] { "mail gold", "mail dia", "mail set item" }, Object.FindObjectsOfType<MailItem>().Select(m => m.transform.Find("Panel_Icon/Image_Icon").GetComponent<Image>().sprite.name));

        // Index 0 is used twice because a received mail leaves the list and the next one moves up
        // to index 0.
        Harness.Do("MailItem[0].OnClickReceve"); // the gold gift
        Harness.Until(() => Harness.Screen().Contains("Text_MailCount: 2"), 10, "the first receipt");
        Harness.Do("MailItem[0].OnClickReceve"); // the dia gift
        Harness.Until(() => Harness.Screen().Contains("Text_MailCount: 1"), 10, "the second receipt");
        string open = Harness.Screen();
        Assert.DoesNotContain("Text_Title: Welcome", open);
        Assert.DoesNotContain("Text_Title: Dia gift", open);
        Assert.Contains("Text_Title: Ticket gift", open);

        Harness.Do("StateManager.CloseMailBox");
        // The totals are synced only after the box closes, which is why the test waits here rather
        // than after each receipt.
        Harness.Until(() => LoginInfo.GameMoney == gold + 10000 && LoginInfo.nCash == dia + 5, 10, "the money and dia sync");
        // The ticket mail was not received, so one is left on the badge.
        Harness.Until(() => Harness.Screen().Contains("Button_Message/Panel_Counter = 1"), 10, "the mail badge");
        string closed = Harness.Screen();
        Assert.Contains("Panel_Money = " + (gold + 10000), closed);
        Assert.Contains("Panel_Dia = " + (dia + 5), closed);
        Assert.DoesNotContain("CanvasMailBox", closed);
        NoErrors();
    }

    [Fact]
    public void FinishedTrophyIsReceivedTheListReloadsAndTheBadgeClears()
    {
        Harness.Start();
        Harness.LoginAsGuest("TrophyTao");
        long gold = LoginInfo.GameMoney;
        Assert.Contains("Button_Achieve/Panel_Counter = 1", Harness.Screen());

        Harness.Do("StateManager.OpenAchieve");
        // "6 / 10" is the progress bar of an unfinished trophy; its text shows the list has
        // arrived.
        Harness.Until(() => Harness.Screen().Contains("Panel_Progress/Text: 6 / 10"), 10, "the trophy list");
        Assert.Contains("Text_Title: First Steps", Harness.Screen());
        Assert.True(Active("AchieveItem[0]", "Panel_Item/Panel_Right/Button_Receve"));  // finished: Receive, no bar
        Assert.False(Active("AchieveItem[0]", "Panel_Item/Panel_Right/Panel_Progress"));
        Assert.False(Active("AchieveItem[0]", "Panel_Complete"));
        Assert.False(Active("AchieveItem[1]", "Panel_Item/Panel_Right/Button_Receve")); // unfinished: the bar

        Harness.Do("AchieveItem[0].OnClickReceve");
        // Receiving reloads the list, and the same row then shows Panel_Complete.
        Harness.Until(() => Active("AchieveItem[0]", "Panel_Complete"), 10, "the reloaded list");
        // The received trophy stays listed, so the count is still four.
        Assert.Equal(4, Object.FindObjectsOfType<AchieveItem>().Length);

        Harness.Do("StateManager.CloseAchieve");
        Harness.Until(() => LoginInfo.GameMoney == gold + 5000, 10, "the money sync");
        // With nothing left to receive, the trophy badge's counter is gone from the dump.
        Harness.Until(() => !Harness.Screen().Contains("Button_Achieve/Panel_Counter"), 10, "the badge to clear");
        Assert.Contains("Panel_Money = " + (gold + 5000), Harness.Screen());
        NoErrors();
    }

    [Fact]
    public void RankingShowsOwnRankListsAndRewards()
    {
        string zone = System.Environment.GetEnvironmentVariable("TZ");
        // ClearCachedData makes TimeZoneInfo read TZ again; the finally block restores the old
        // value and clears the cache again, so later tests get the machine's zone.
        System.Environment.SetEnvironmentVariable("TZ", "Asia/Seoul"); // a device nine hours ahead of UTC
        System.TimeZoneInfo.ClearCachedData();
        try { RankingShowsOwnRankListsAndRewardsHere(); }
        finally
        {
            System.Environment.SetEnvironmentVariable("TZ", zone);
            System.TimeZoneInfo.ClearCachedData();
        }
    }

    void RankingShowsOwnRankListsAndRewardsHere()
    {
        Harness.Start();
        Harness.LoginAsGuest("RankRae");
        string main = "Ranking/Panel_Ranking/Layout_Ranking/Panel_Main/";
        Transform ui = Object.FindObjectOfType<RankingUIManager>().transform.parent;
        // Counts the RankingItem rows under a tab's list, such as Panel_Multi or Panel_Single.
        System.Func<string, int> rows = tab => ui.Find(main + tab + "/Layout_Right/Panel_List/Contents").GetComponentsInChildren<RankingItem>().Length;

        Harness.Do("StateManager.OpenRanking");
        Harness.Until(() => rows("Panel_Multi") == 5, 10, "the multi list");
        string s = Harness.Screen();
        Assert.Contains("Panel_Multi/Layout_Right/Panel_MyRank/RankItem/Text_Rank: 5", s); // below four of the five rows
        Assert.Contains("Panel_Multi/Layout_Right/Panel_MyRank/RankItem/Text_Name: RankRae", s);
        Assert.Contains("Panel_Multi/Layout_Right/Panel_List/Contents/RankItem(Clone)/Text_Name: Comet", s);
        // 5 * 100 / 6 is about 83.333, compared to three decimals.
        Assert.Equal(5 * 100f / 6, ui.Find(main + "Panel_Multi/Layout_Left/Panel_Box/Slider").GetComponent<Slider>().value, 3);

        Harness.Do("RankingUIManager.SetSingle");
        Harness.Until(() => rows("Panel_Single") == 5, 10, "the single list");
        Assert.Contains("Panel_Single/Layout_Right/Panel_MyRank/RankItem/Text_Name: RankRae", Harness.Screen());
        // As on the settings panel, the chosen ranking tab is moved to sibling index 2.
        Assert.Equal(2, ui.Find(main + "Panel_Single").GetSiblingIndex());

        Harness.Do("RankingUIManager.SetInfo");
        s = Harness.Screen();
        Assert.Equal(2, ui.Find(main + "Panel_Info").GetSiblingIndex());
        // The reward tiers run from Panel_0 to Panel_13, fourteen rows.
        Assert.Contains("Panel_List/Panel_0/Panel_Item/Text: Dia 300", s);
        Assert.Contains("Panel_List/Panel_13/Panel_Item/Text: Gold 10,000", s);
        Assert.Contains("Panel_Text2/Text: Rankings reset every Monday at 9:00.", s); // 0:00 UTC, in local time
        System.DateTime now = System.DateTime.UtcNow;
        // Days to the next Monday at 0:00 UTC: a Monday gives 7, and any other day gives (8 - day)
        // % 7, so Sunday (0) gives 1, Tuesday (2) gives 6 and Saturday (6) gives 2; subtracting
        // now leaves the days and hours the countdown must show.
        System.TimeSpan left = now.Date.AddDays((int)now.DayOfWeek == 1 ? 7 : (8 - (int)now.DayOfWeek) % 7) - now; // the countdown: to that same reset
        Assert.Contains("Panel_TimeBox/Text2: " + left.Days + "d " + left.Hours + "h", s);
        Image[] tiers = Enumerable.Range(0, 14).Select(i => ui.Find(main + "Panel_Info/Layout_Right/Panel_Main/Panel_List/Panel_" + i + "/Panel_Item").GetComponent<Image>()).ToArray();
        // A tier row's Panel_Item image is enabled to mark the player's tier, and only index 1 may
        // be lit.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 14).Where(i => tiers[i].enabled)); // ranks 2-10 light the second tier

        NoErrors();
    }
}
