using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shop list per tab, buy with gold/dia, buy with real money (billing unpaid), the VIP panel.
// The server stand-in's shop (stubs/GameServer/data/shop.txt): tab 1 = 30 Dia (cash, DM1, idx 101), 10,000 Gold
// (10 dia), 60,000 Gold (50 dia); tab 20 ends with the Owl at 1,000,000 gold; a new player has 200000 gold, 50 dia.
public class ShopJobTests
{
    static void OpenShop()
    {
        // A restart begins with no market handlers, as a new process does (each scene's InAppManager adds its own).
        StoreEvents.OnMarketPurchase = delegate { };
        Harness.Start();
        Harness.LoginAsGuest("Shop" + System.Guid.NewGuid().ToString("N").Substring(0, 6)); // nicknames are unique on the server
        Harness.Do("StateManager.SetShopState");
        Harness.Until(() => Harness.Screen().Contains("Text_Title: 60,000 Gold"), 10, "the shop list");
    }

    static string Top(string counter) { return "Top/" + counter + " = "; }

    [Fact]
    public void ShopOpensOnItsTabAndEachTabShowsTheServersItems()
    {
        OpenShop();
        string screen = Harness.Screen();
        Assert.Contains("Text_Title: 30 Dia", screen);
        Assert.Contains("Panel_Price/Text_Price: 1,200", screen);
        Assert.Contains("Panel_TextBottom/Text: A pack of 30 dia", screen);
        Assert.Equal(new[] { "Dia_30", "Gold_1", "Gold_2" }, Object.FindObjectsOfType<StoreItem>()
            .Select(r => r.transform.Find("Panel_Icon/Image_Icon").GetComponent<Image>().sprite.name.Split('/').Last()));

        foreach (var tab in new[] { ("OnClickFree", "Daily Gold"), ("OnClickItem", "Character Ticket x10"), ("OnClickCharater", "Bear"), ("OnClickDiaGold", "30 Dia") })
        {
            Harness.Do("StoreManager." + tab.Item1);
            Harness.Until(() => Harness.Screen().Contains("Text_Title: " + tab.Item2), 10, tab.Item1);
            Assert.Equal(tab.Item2 == "Daily Gold" || tab.Item2 == "Character Ticket x10" ? 2 : 3, Object.FindObjectsOfType<StoreItem>().Length); // the last tab's rows went to the pool
        }
    }

    [Fact]
    public void BuyingWithDiaTakesTheRepliedMoneyAndEachRefusalShowsItsMessage()
    {
        OpenShop();
        Harness.Do("StoreItem[1].OnClickBuy");                      // 10,000 Gold for 10 dia
        Harness.Until(() => Harness.Screen().Contains(Top("Panel_Dia") + "40"), 10, "the buy reply");
        Assert.Contains(Top("Panel_Money") + "210000", Harness.Screen());

        Harness.Do("StoreItem[2].OnClickBuy");                      // 50 dia, with 40 left: the server answers 90
        Harness.Until(() => Harness.Screen().Contains("Text_Message: Not enough diamonds. Purchase failed."), 10, "the refusal");
        Assert.Contains(Top("Panel_Dia") + "40", Harness.Screen());

        Harness.Do("MessageBoxManager.OnClickOK");
        Harness.Do("StoreManager.OnClickCharater");
        Harness.Until(() => Harness.Screen().Contains("Text_Title: Owl"), 10, "the character tab");
        Harness.Do("StoreItem[2].OnClickBuy");                      // the Owl, 1,000,000 gold: any other refusal
        Harness.Until(() => Harness.Screen().Contains("Text_Message: Item purchase failed."), 10, "the other refusal");
        Assert.Contains(Top("Panel_Money") + "210000", Harness.Screen());
    }

    [Fact]
    public void BuyingOnTheFreeTabReloadsItAndTheTakenItemShowsItsTimeLimit()
    {
        OpenShop();
        Harness.Do("StoreManager.OnClickFree");
        Harness.Until(() => Harness.Screen().Contains("Text_Title: Daily Gold"), 10, "the free tab");
        Harness.Do("StoreItem[0].OnClickBuy");                      // Daily Gold: 5000 gold
        Harness.Until(() => Harness.Screen().Contains("Panel_TimeLimit/Text: 1d 0:0"), 10, "the free tab again");
        Assert.Contains(Top("Panel_Money") + "205000", Harness.Screen());
        StoreItem taken = Object.FindObjectsOfType<StoreItem>().Single(r => r.transform.Find("Panel_Text/Panel_TextTop/Text_Title").GetComponent<Text>().text == "Daily Gold");
        Assert.False(taken.transform.Find("Panel_Right/Button_Buy").gameObject.activeSelf);
    }

    [Fact]
    public void RealMoneyPackIsUnpaidUntilTheMarketReportsAPurchase()
    {
        OpenShop();
        CSR_CP_BUY_ITEM.Set(null, null, 0, null);
        Harness.Do("StoreItem[0].OnClickBuy");                      // 30 Dia, DM1: through the billing stand-in
        float later = Time.time + 2;
        Harness.Until(() => Time.time > later, 10);
        Assert.Contains(Debug.Logs, l => l.Contains("Dia_30 not paid"));
        Assert.Null(CSR_CP_BUY_ITEM.m_strSKU);                      // no buy request was made
        Assert.Contains(Top("Panel_Dia") + "50", Harness.Screen());

        StoreEvents.RaiseMarketPurchase("Dia_30", "101", "order-1"); // what the market says after a paid purchase
        Harness.Until(() => Harness.Screen().Contains(Top("Panel_Dia") + "80"), 10, "the dia of the pack");
        Assert.Equal(("DM1", "order-1", 101L, LoginInfo.sWeb), (CSR_CP_BUY_ITEM.m_strSKU, CSR_CP_BUY_ITEM.m_strOrderID, CSR_CP_BUY_ITEM.m_nItemIdx, CSR_CP_BUY_ITEM.m_strMD5));
    }

    [Fact]
    public void VipPanelOpensFromTheLobbyAndExitHidesIt()
    {
        Harness.Start();
        Harness.LoginAsGuest("Vip" + System.Guid.NewGuid().ToString("N").Substring(0, 6));
        Harness.Do("LobbyUIManager.OnClickVip");
        Assert.True(VipUIManager.instance.gameObject.activeInHierarchy);
        Assert.False(BannerUIManager.instance.gameObject.activeSelf);
        Harness.Do("VipUIManager.OnClickExit");
        Assert.False(VipUIManager.instance.gameObject.activeSelf);
        Assert.True(BannerUIManager.instance.gameObject.activeSelf);
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }
}
