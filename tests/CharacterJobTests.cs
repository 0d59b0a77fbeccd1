using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Characters (list, equip, sell, intensify, promotion), tickets, table and tile themes. A new
// guest of the server stand-in owns Fox 1* Lv1 (equipped), Owl 1* Lv3, Rabbit 1* Lv1, two Cats 2* Lv10 and
// Bear 1* Lv2, three "Character Ticket"s and one "Gold Character Ticket".
public class CharacterJobTests
{
    static void OpenCharacters()
    {
        Harness.Start();
        // A new name each time gives a new guest, so earlier tests' sales or equips never reach
        // this roster.
        Harness.LoginAsGuest("C" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Harness.Do("StateManager.SetCharacterState");
        // Six tiles are the six characters a new guest owns; waiting for all of them keeps a test
        // from tapping a half-filled grid.
        Harness.Until(() => Rows().Length == 6, 10, "the character list");
    }

    /// <summary>The grid's tiles as `show` lists them, in screen order: "Fox (equipped) Lv 1", ...</summary>
    static string[] Rows()
    {
        // Keeps only grid-tile lines and takes the text after the first ": ", so a tile printed as
        // "...Content/...: Owl Lv 3" gives "Owl Lv 3", in screen order.
        return Harness.Screen().Split('\n').Where(l => l.Contains("] Panel_CharacterMain/Panel_Right/Content/"))
            .Select(l => l.Substring(l.IndexOf(": ") + 2).Trim()).ToArray();
    }

    /// <summary>Taps the index-th grid tile whose text starts with the name, by the index `show` gives it.</summary>
    static void Tap(string name, int nth = 0)
    {
        // Matching ": " plus the name also takes tiles whose text only starts with it, so "Cat"
        // finds "Cat (equipped) Lv 10" too; ElementAt throws when fewer than nth + 1 tiles match.
        string line = Harness.Screen().Split('\n').Where(l => l.Contains("] Panel_CharacterMain/Panel_Right/Content/") && l.Contains(": " + name)).ElementAt(nth);
        Harness.Do(line.Trim().Split(' ')[0] + ".OnClick");
    }

    [Fact]
    public void CharacterViewListsTheCharactersSortedWithTheEquippedOneInTheBag()
    {
        OpenCharacters();
        // The equipped character comes first, then the rest from highest level down.
        Assert.Equal(new[] { "Fox (equipped) Lv 1", "Cat Lv 10", "Cat Lv 10", "Owl Lv 3", "Bear Lv 2", "Rabbit Lv 1" }, Rows());
        Assert.Contains("Panel_CharacterBag/Panel_CharacterView/Layout_CharacterView/Text_Name: Fox", Harness.Screen());
        // Equip is off while the character on show is already the equipped one.
        Assert.Contains("Panel_CharacterBag/Layout_Button/Button_Equip/button (disabled)", Harness.Screen());
        // Errors whose message mentions AndroidJava are let through; any other logged error fails
        // the test.
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void EquipMovesTheMarkAndTheTopBarsCharacter()
    {
        OpenCharacters();
        Tap("Owl");
        Harness.Do("CharacterBagManager.OnClickEquip");
        Harness.Until(() => Rows()[0] == "Owl (equipped) Lv 3", 10, "the equip reply");
        // Fox, now unequipped at Lv 1, sits after Bear Lv 2 and before Rabbit Lv 1, at index 4.
        Assert.Equal("Fox Lv 1", Rows()[4]);
        Assert.Contains("Top/Panel_Profile/Image_BG/Image_Photo <Image/Character/char02_1>", Harness.Screen());
    }

    [Fact]
    public void SellAsksFirstAndOnYesPaysAndDropsTheCharacter()
    {
        OpenCharacters();
        Tap("Owl");
        Harness.Do("CharacterBagManager.OnClickSell");
        Harness.Until(() => Harness.Screen().Contains("Text_Message: Sell this character for 1500 gold?"), 5, "the question");
        Harness.Do("MessageBoxManager.OnClickNo");
        Harness.Until(() => !Harness.Screen().Contains("Text_Message"), 5, "the box to close");
        // Gives any reply that No might have sent time to arrive before the list is read.
        Engine.Run(1f);
        Assert.Contains("Owl Lv 3", Rows());
        Harness.Do("CharacterBagManager.OnClickSell");
        Harness.Until(() => Harness.Screen().Contains("Text_Message"), 5, "the question");
        Harness.Do("MessageBoxManager.OnClickYes");
        Harness.Until(() => Rows().Length == 5, 10, "the sell reply");
        Assert.DoesNotContain("Owl Lv 3", Rows());
        // 200,000 starting gold plus Owl's 1,500.
        Assert.Contains("Top/Panel_Money = 201500", Harness.Screen());
    }

    [Fact]
    public void AClearedBagPanelOffersNothingToSellOrEquipAndAnOnlyCharacterCanBeEquipped()
    {
        Harness.Start();
        Harness.LoginAsGuest("C" + Guid.NewGuid().ToString("N").Substring(0, 8));
        LoginInfo.nCharIdx = 0; // what a player who has no character equipped holds
        Harness.Do("StateManager.SetCharacterState");
        Harness.Until(() => Rows().Length == 6, 10, "the character list");
        // The bag panel's star icons: some are lit while a character is chosen, none once the
        // panel is cleared.
        Transform stars = CharacterBagManager.instance.transform.Find("Panel_CharacterView/Layout_CharacterView/Panel_Icon/Panel_Stars/Panel_BG");
        foreach (string name in new[] { "", "Owl", "Rabbit", "Cat", "Cat", "Bear" })
        {
            if (name.Length > 0) // sold: the panel is cleared again
            {
                // Read before selling, so the wait below can tell the grid shrank by one.
                int count = Rows().Length;
                Tap(name);
                Assert.Contains(stars.Cast<Transform>(), s => s.gameObject.activeSelf);
                Harness.Do("CharacterBagManager.OnClickSell");
                Harness.Until(() => Harness.Screen().Contains("Text_Message"), 5, "the question");
                Harness.Do("MessageBoxManager.OnClickYes");
                Harness.Until(() => Rows().Length == count - 1, 10, "the sell reply");
            }
            // The first pass checks the panel before any tap; later passes check it right after
            // each sale.
            Assert.Contains("Panel_CharacterBag/Layout_Button/Button_Sell/button (disabled)", Harness.Screen());
            Assert.Contains("Panel_CharacterBag/Layout_Button/Button_Equip/button (disabled)", Harness.Screen());
            Assert.DoesNotContain(stars.Cast<Transform>(), s => s.gameObject.activeSelf);
        }
        // The one character left in the grid is equipped.
        Tap("Fox");
        Harness.Do("CharacterBagManager.OnClickEquip");
        // Fox is the last tile, so the first row shows it equipped once the reply lands.
        Harness.Until(() => Rows()[0] == "Fox (equipped) Lv 1", 10, "the equip reply");
        Engine.Run(1f);
        // One more second shows that no other row came back.
        Assert.Equal(new[] { "Fox (equipped) Lv 1" }, Rows());
        Assert.DoesNotContain(Engine.Errors, e => !e.Message.Contains("AndroidJava"));
    }

    [Fact]
    public void IntensifyPreviewsThenEatsTheIngredientsAndRaisesTheTarget()
    {
        OpenCharacters();
        Harness.Do("CharacterUIManager.OnClickIntensify");
        Tap("Rabbit");
        Tap("Owl");
        Tap("Bear");
        // Owl (1* Lv3) and Bear (1* Lv2) give 90 + 60 exp: Rabbit goes to Lv2 at 50 of 200 (25%), for 2,000 gold.
        string after = "Panel_CharacterIntensify/Layout_LeftMiddle/Layout_Level/Layout_Top/Text_Lv2: Lv . 2";
        Harness.Until(() => Harness.Screen().Contains(after), 10, "the preview");
        Assert.Contains("Panel_Gold/Text_Gold: 2,000", Harness.Screen());
        // With 200,000 gold the button is on.
        Assert.DoesNotContain("Layout_LeftBottom/Button_Indensify/button (disabled)", Harness.Screen());
        Harness.Do("CharacterIntensifyManager.OnClickIntensify");
        // After the run, the level text reads "Lv .2", without the space the preview used.
        Harness.Until(() => Harness.Screen().Contains("Text_Lv1: Lv .2") && Harness.Screen().Contains("Text_Percent1: (25%)"), 10, "the intensify to end");
        // Owl and Bear are gone; in this mode the equipped Fox and the target Rabbit show
        // disabled.
        Assert.Equal(new[] { "Fox (equipped) Lv 1 (disabled)", "Cat Lv 10", "Cat Lv 10", "Rabbit Lv 2 (disabled)" }, Rows());
        // 200,000 minus the 2,000 cost.
        Assert.Contains("Top/Panel_Money = 198000", Harness.Screen());
    }

    [Fact]
    public void APreviewThatStaysAtTheLevelShowsTheCurrentProgressAgain()
    {
        OpenCharacters();
        Tap("Cat");
        Harness.Do("CharacterBagManager.OnClickEquip"); // Fox, no longer equipped, can be eaten
        Harness.Until(() => Rows()[0] == "Cat (equipped) Lv 10", 10, "the equip reply");
        Harness.Do("CharacterUIManager.OnClickIntensify");
        Tap("Rabbit");
        Tap("Fox");
        // One ingredient costs 1,000 gold.
        Harness.Until(() => Harness.Screen().Contains("Panel_Gold/Text_Gold: 1,000"), 10, "the preview");
        Harness.Do("CharacterIntensifyManager.OnClickIntensify");
        // Fox at Lv 1 gives 30 exp and Rabbit's Lv 1 needs 100 (the 150 from Owl and Bear reached
        // Lv 2 with 50 left), so Rabbit stays at Lv 1 with 30%; with Fox eaten, five rows remain.
        Harness.Until(() => Harness.Screen().Contains("Text_Percent1: (30%)") && Rows().Length == 5, 10, "the intensify to end");
        Engine.Run(1f);
        UnityEngine.UI.Image blue = CharacterIntensifyManager.instance.transform.Find("Layout_LeftMiddle/Layout_Level/Layout_Bar/Image_FillBlue").GetComponent<UnityEngine.UI.Image>();
        // The blue bar shows the current progress, 30 of 100.
        Assert.Equal(0.3f, blue.fillAmount, 3);
        // Bear (60 exp) keeps Rabbit at Lv1; Owl (90) takes it to Lv2, and out again it leaves Bear's preview.
        Tap("Bear");
        Tap("Owl");
        Harness.Until(() => Harness.Screen().Contains("Text_Lv2: Lv . 2"), 10, "the next level's preview");
        // A preview that reaches the next level empties the blue bar.
        Assert.Equal(0f, blue.fillAmount);
        // Removes the second ingredient, Owl, leaving Bear alone: 30 + 60 = 90 of 100.
        Harness.Do("CharacterIntensifyManager.OnClickSubIcon2");
        Harness.Until(() => Harness.Screen().Contains("Text_Lv2: Lv . 1") && Harness.Screen().Contains("Text_Percent2: (90%)"), 10, "Bear's preview");
        Assert.Equal(0.3f, blue.fillAmount, 3);
    }

    [Fact]
    public void IntensifyButtonStaysOffAndRunIsRefusedWhileGoldIsShort()
    {
        OpenCharacters();
        LoginInfo.GameMoney = 500; // what a player who spent all but 500 gold holds (one ingredient costs 1,000)
        Harness.Do("CharacterUIManager.OnClickIntensify");
        Tap("Rabbit");
        Tap("Owl");
        Tap("Bear");
        Harness.Until(() => Harness.Screen().Contains("Panel_Gold/Text_Gold: 2,000"), 10, "the preview");
        // The button is off with 500 gold against a 2,000 preview.
        Assert.Contains("Layout_LeftBottom/Button_Indensify/button (disabled)", Harness.Screen());
        Harness.Do("CharacterIntensifyManager.OnClickIntensify");
        Harness.Until(() => Harness.Screen().Contains("Text_Message: Not enough to pay for the enhancement."), 5, "the refusal");
        Engine.Run(2f);
        // Two more seconds pass and no ingredient was eaten: all six tiles remain.
        Assert.Equal(6, Rows().Length);
    }

    [Fact]
    public void PromotionShowsTheNewCharacterAndDropsBothSources()
    {
        OpenCharacters();
        Harness.Do("CharacterUIManager.OnClickPromotion");
        // The two 2-star Cats, picked by their place among the tiles that start with "Cat".
        Tap("Cat", 0);
        Tap("Cat", 1);
        // Promoting the two Lv 10 Cats costs 20,000 gold.
        Harness.Until(() => Harness.Screen().Contains("Panel_Gold/Text_Gold: 20,000"), 10, "the preview");
        Assert.Contains("Panel_After/Layout_Info3/Text_Num: 9", Harness.Screen());
        Harness.Do("CharacterPromotionManager.OnClickPromotion");
        Harness.Until(() => Harness.Screen().Contains("Text_Info: Promotion succeeded: you got a 3-star character."), 10, "the result popup");
        string screen = Harness.Screen();
        Assert.Contains("Panel_PromotionPopup/Panel_Box/Panel_IconBox/Panel_CharacterView: ", screen);
        Assert.Contains("Panel_Info/Layout_Info3/Text: Speed", screen);
        Assert.Contains("Panel_Info/Layout_Info1/Text: Point Bonus", screen);
        Harness.Do("CharacterPromotionPopup.OnClickOk");
        Harness.Do("CharacterUIManager.OnClickBag");
        // Both Cats are gone, and the new character is listed as "Cat Lv 1".
        Assert.Equal(new[] { "Fox (equipped) Lv 1", "Cat Lv 1", "Owl Lv 3", "Bear Lv 2", "Rabbit Lv 1" }, Rows());
        // 200,000 minus 20,000.
        Assert.Contains("Top/Panel_Money = 180000", Harness.Screen());
    }

    [Fact]
    public void TicketsOpenOneAndTenRevealTheNewCharactersWhoJoinTheList()
    {
        Harness.Start();
        Harness.LoginAsGuest("C" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Harness.Do("LobbyUIManager.OnClickCharaterTicket");
        Harness.Until(() => Harness.Screen().Contains("CharacterTicketItem[0] Panel_CharacterTicket/TicketRow(Clone): Character Ticket 3 pcs"), 10, "the tickets");
        Harness.Do("CharacterTicketItem[0].OnClickOpenOne");
        Harness.Until(() => Harness.Screen().Contains("Panel_Top/Panel_Character0/Panel_Icon/Image_Character <"), 10, "the reveal");
        Harness.Do("CharacterTicketPopupManager.Close");
        // Opening one used one of the three tickets.
        Assert.Contains("Character Ticket 2 pcs", Harness.Screen());
        // With two tickets left, "open ten" opens two, and their reveals come one after another:
        // the first slot fills before the second.
        Harness.Do("CharacterTicketItem[0].OnClickOpenTen");
        Harness.Until(() => Harness.Screen().Contains("Panel_Top/Panel_Character0/Panel_Icon/Image_Character <"), 10, "the first reveal of two");
        Assert.DoesNotContain("Panel_Top/Panel_Character1/Panel_Icon/Image_Character <", Harness.Screen());
        Harness.Until(() => Harness.Screen().Contains("Panel_Top/Panel_Character1/Panel_Icon/Image_Character <"), 2, "the second reveal");
        Harness.Do("CharacterTicketPopupManager.Close");
        Harness.Do("StateManager.SetCharacterState");
        // Six starting characters, plus one, plus two.
        Harness.Until(() => Rows().Length == 9, 10, "the list with three new characters");
    }

    [Fact]
    public void ChoosingAThemeSetsItAndTheTableAndTilesTakeIt()
    {
        Harness.Start();
        Harness.LoginAsGuest("C" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Assert.Contains("table: - textureA0 textureB0", Harness.Screen());
        Harness.Do("LobbyUIManager.OnClickTableTile");
        Harness.Until(() => Harness.Screen().Contains("TableTileItem[5] Panel_TableTile/ThemeRow(Clone): Wood Tiles"), 10, "the themes");
        Assert.Contains("TableTileItem[0] Panel_TableTile/ThemeRow(Clone): (equipped) Green Table", Harness.Screen());
        // The second theme row switches the table to the textures ending in 1.
        Harness.Do("TableTileItem[1].OnClickItem");
        Harness.Until(() => Harness.Screen().Contains("table: - textureA1 textureB1"), 10, "the purple table");
        Harness.Do("TableTileItem[5].OnClickItem");
        Harness.Until(() => Harness.Screen().Contains("(equipped) Wood Tiles"), 10, "the wood tiles");
        // Choosing tiles leaves the table choice equipped.
        Assert.Contains("TableTileItem[1] Panel_TableTile/ThemeRow(Clone): (equipped) Purple Table", Harness.Screen());
        Assert.Equal(E_TILE_TYPE.WOOD, GD.g_eTileThema);
        // A tile made as the deal makes it takes the chosen look.
        Pai pai = new Pai(3, E_MUNI.SUN, true);
        Assert.Equal("3DResource/Piece/Texture/NewPiece/Wood", pai.m_Piece.transform.Find("Box001").renderer.materials[0].mainTexture.name);
    }
}
