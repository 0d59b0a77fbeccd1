// The host's stand-in for the game's one Unity scene: it makes the scene's objects with their components, wires the
// few references between the game's own components that the scripts need, and wakes them all as Unity loads a scene.
using System;
using System.Linq;
using UnityEngine;

public static class GameScene
{
    /// <summary>The game's own components that the scene put on the children and prefabs where the scripts look them
    /// up with GetComponent (the widgets, seats, rows and tiles); a look-up of one of these makes it.</summary>
    static readonly Type[] s_Held =
    {
        typeof(ImageSelecter), typeof(ImageFont), typeof(SpriteFont), typeof(MyButton), typeof(ImageFade), typeof(FingerAnimation),
        typeof(AnimationSpriteSheet), typeof(PlayerUIManager), typeof(PlayerResultUIManager), typeof(RemainCardManager),
        typeof(ReadyCounter), typeof(ResultCounter), typeof(PanelLevelUp), typeof(PanelAchie), typeof(TurnLightUIManger),
        typeof(Piece), typeof(RoomItem), typeof(BannerItem), typeof(StoreItem), typeof(MailItem), typeof(AchieveItem),
        typeof(CharacterItem), typeof(CharacterTicketItem), typeof(DragSnapper), typeof(TableTileItem), typeof(RankingItem), typeof(RankingListManager),
    };

    static Transform s_Root;

    /// <summary>Builds the scene and wakes it. Engine.Reset is done first, so a test may build it again.</summary>
    public static GameObject Build()
    {
        Engine.Reset();
        Engine.SceneHolds = t => s_Held.Contains(t);
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        s_Root = root.transform;

        // Managers with no place on screen.
        foreach (Type t in new[] { typeof(ServerInfoLoader), typeof(StageInfoLoader), typeof(AIInfoLoader), typeof(RankingInfoLoader),
                                   typeof(FaceBookManager), typeof(InAppManager), typeof(AndroidManager), typeof(AnalyticsManager) })
            Go(t.Name, s_Root, t);

        // The menu.
        GameObject mainUI = Go("MainUI", s_Root, typeof(CanvasGroup), typeof(MainUIManager));
        Canvas lobby = Go("LobbyCanvas", mainUI.transform, typeof(Canvas), typeof(LobbyUIManager)).GetComponent<Canvas>();
        Go("Panel_TableTile", lobby.transform, typeof(TableTileUIManager));
        Go("Panel_CharacterTicket", lobby.transform, typeof(CharacterTicketUIManager));
        Go("Panel_Vip", lobby.transform, typeof(VipUIManager));
        Go("Banner", lobby.transform, typeof(BannerUIManager));
        Canvas single = Go("SingleCanvas", mainUI.transform, typeof(Canvas), typeof(SingleUIManager)).GetComponent<Canvas>();
        Canvas multi = Go("MultiCanvas", mainUI.transform, typeof(Canvas), typeof(MultiUIManager)).GetComponent<Canvas>();
        ChannelManager channels = Go("RoomList", multi.transform, typeof(ChannelManager)).GetComponent<ChannelManager>();
        channels.pool = Go("RoomPool", multi.transform);
        channels.tempChannel = Go("RoomFiltered", multi.transform);
        Canvas shop = Go("ShopCanvas", mainUI.transform, typeof(Canvas)).GetComponent<Canvas>();
        Go("Store", shop.transform, typeof(StoreManager));
        Canvas character = Go("CharacterCanvas", mainUI.transform, typeof(Canvas), typeof(CharacterUIManager)).GetComponent<Canvas>();
        Transform charMain = character.transform.Find("Panel_CharacterMain");
        charMain.Find("Panel_CharacterBag").gameObject.AddComponent<CharacterBagManager>();
        charMain.Find("Panel_CharacterIntensify").gameObject.AddComponent<CharacterIntensifyManager>();
        charMain.Find("Panel_CharacterPromotion").gameObject.AddComponent<CharacterPromotionManager>();
        character.transform.Find("Panel_PromotionPopup").gameObject.AddComponent<CharacterPromotionPopup>();
        Go("Top", Go("TopCanvas", mainUI.transform, typeof(Canvas)).transform, typeof(TopUIManaer));
        Canvas lower = Go("CanvasLowerButtons", mainUI.transform, typeof(Canvas), typeof(LowerButtonsUIManager)).GetComponent<Canvas>();
        Canvas mail = Popup("CanvasMailBox", mainUI.transform);
        Go("Contents", Go("Panel_MailBox", mail.transform).transform, typeof(MailBoxManager));
        Canvas achieve = Popup("CanvasAchieve", mainUI.transform);
        Go("Contents", Go("Panel_Achieve", achieve.transform).transform, typeof(AchieveManager));
        Canvas ranking = Popup("CanvasRanking", mainUI.transform);
        Go("Ranking", ranking.transform, typeof(RankingUIManager));
        Canvas howTo = Popup("CanvasHowToPlay", mainUI.transform);
        Transform howToMain = Go("HowToPlay", howTo.transform).transform.Find("Panel_HowToPlay/Layout_HowtoPlay/Panel_Main");
        howToMain.Find("Panel_Page").gameObject.AddComponent<DragSnapper>().itemCount = 4; // the guide's four pages
        for (int i = 0; i < 4; i++) Go("Button_Page" + i, howToMain.Find("Panel_PageButton"), typeof(UnityEngine.UI.Button));
        howToMain.parent.parent.parent.gameObject.AddComponent<HowToPlayUIManager>();
        Canvas setting = Popup("CanvasSetting", mainUI.transform);
        Go("Setting", setting.transform, typeof(SettingUIManager));
        Popup("MakeRoom", mainUI.transform).gameObject.AddComponent<MakeRoomUIManager>();
        Go("Join", Go("JoinCanvas", mainUI.transform, typeof(Canvas)).transform, typeof(JoinManager));
        Go("CharacterTicketPopup", mainUI.transform, typeof(Canvas), typeof(CharacterTicketPopupManager));
        Go("Particles", mainUI.transform, typeof(ParticleUIManager));

        // The game.
        GameObject gameUI = Go("GameUI", s_Root, typeof(CanvasGroup));
        GameUIManager gameUIManager = Go("GameCanvas", gameUI.transform, typeof(Canvas), typeof(GameUIManager)).GetComponent<GameUIManager>();
        Transform chatLines = gameUIManager.transform.Find("Panel_Chatting");
        for (int i = 0; i < 5; i++) Go("Text_Chat" + i, chatLines, typeof(UnityEngine.UI.Text));
        Go("Tutorial", gameUI.transform, typeof(TutorialManager)).transform.Find("Panel_Message").gameObject.SetActive(false);
        Popup("Chatting", gameUI.transform).gameObject.AddComponent<ChattingUIManager>();
        Go("Result", gameUI.transform, typeof(Canvas), typeof(ResultUIManager));
        Go("NumberPannel", gameUI.transform, typeof(NumberPannel));
        Go("LastPai", gameUI.transform, typeof(LastPaiUIManager));
        Go("GameEffect", gameUI.transform, typeof(GameEffectManager));
        Go("Table", s_Root, typeof(TableUIManager));
        Go("CameraRig", s_Root, typeof(CameraManager));
        GameDealer dealer = Go("GameDealer", s_Root, typeof(GameDealer)).GetComponent<GameDealer>();
        GamePlayer[] seats = new GamePlayer[4];
        string[] seatNames = { "PlayerUser", "PlayerLeft", "PlayerFront", "PlayerRight" };
        for (int i = 0; i < 4; i++) seats[i] = Go(seatNames[i], dealer.transform, typeof(GamePlayer)).GetComponent<GamePlayer>();
        dealer.PlayerUser = seats[0]; dealer.PlayerLeft = seats[1]; dealer.PlayerFront = seats[2]; dealer.PlayerRight = seats[3];
        string[] panels = { "Panel_PlayerHome", "Panel_PlayerLeft", "Panel_PlayerFront", "Panel_PlayerRight" };
        for (int i = 0; i < 4; i++) seats[i].m_PlayerUIManager = gameUIManager.transform.Find(panels[i]).gameObject.AddComponent<PlayerUIManager>();

        // Over everything.
        Go("Login", s_Root, typeof(Canvas), typeof(LoginManager));
        GameObject splash = Go("Splash", s_Root, typeof(UnityEngine.UI.Image), typeof(SplashLoading));
        splash.GetComponent<UnityEngine.UI.Image>().enabled = false;
        Go("MessageBox", Go("MessageBoxCanvas", s_Root, typeof(Canvas)).transform, typeof(MessageBoxManager));
        Go("LoadingCircle", s_Root, typeof(Canvas), typeof(LoadingCircleManager));
        Popup("Fade", s_Root).gameObject.AddComponent<FadeManager>();
        Go("BGM", s_Root, typeof(AudioSource), typeof(BGMManager));
        Go("SFX", s_Root, typeof(AudioSource), typeof(GameSoundManager)).transform.Find("loopsound").gameObject.AddComponent<AudioSource>();

        StateManager state = Go("StateManager", s_Root, typeof(StateManager)).GetComponent<StateManager>();
        state.canvas = new[] { lobby, single, multi, shop, character };
        state.CanvasLowerButtons = lower;
        state.CanvasMailBox = mail; state.CanvasAchieve = achieve; state.CanvasRanking = ranking;
        state.CanvasHowToPlay = howTo; state.CanvasSetting = setting;
        state.MainUI = mainUI.GetComponent<CanvasGroup>();
        state.GameUI = gameUI.GetComponent<CanvasGroup>();

        // Prefabs are held out of the scene, as prefab assets are; each list's row pool lies beside the list, not in it
        // (a list's Reset moves every child of the list into the pool).
        Transform held = Go("Prefabs", s_Root).transform;
        held.gameObject.SetActive(false);

        // Online rooms and hands: the inspector links of the room list and the room screen.
        channels.prefab = Go("RoomItem", held);
        channels.pool.transform.SetParent(s_Root, false);           // parked and filtered-out rows lie off the list
        channels.tempChannel.transform.SetParent(s_Root, false);
        SpriteFont digits = Go("Digits", gameUI.transform, typeof(SpriteFont)).GetComponent<SpriteFont>();
        gameUIManager.transform.Find("Panel_ReadyCounter").gameObject.AddComponent<ReadyCounter>().SF = digits;
        gameUI.transform.Find("Result/Image_Counter").gameObject.AddComponent<ResultCounter>().SF = digits;
        s_Root.Find("CameraRig").GetComponent<CameraManager>().Ready =
            Go("Image_Ready", gameUIManager.transform, typeof(UnityEngine.UI.Image), typeof(ImageAnimator)).GetComponent<ImageAnimator>();
        GameObject tile = Go("Piece", held);                            // the tile prefab (both models)
        AnimationSpriteSheet glow = Go("Gradation", tile.transform, typeof(AnimationSpriteSheet)).GetComponent<AnimationSpriteSheet>();
        glow.uvX = glow.uvY = 1;                                       // the sheet's frame counts are the prefab's: one frame here
        Popup("Canvas_Finger", tile.transform);                         // the hint finger starts hidden
        dealer.Piece = dealer.Piece2 = tile;

        // The shop.
        StoreManager store = shop.transform.Find("Store").GetComponent<StoreManager>();
        store.pool = Go("StorePool", shop.transform);
        store.prefab = Go("StoreItem", held);

        // Mail, trophies, ranking.
        MailBoxManager mailBox = mail.transform.Find("Panel_MailBox/Contents").GetComponent<MailBoxManager>();
        mailBox.pool = Go("MailPool", mail.transform);
        mailBox.prefab = Go("MailItem", held);
        Go("Image_Icon", mailBox.prefab.transform.Find("Panel_Icon"), typeof(UnityEngine.UI.Image), typeof(ImageSelecter)).GetComponent<ImageSelecter>().m_Sprites
            = new[] { Art("mail gold"), Art("mail dia"), Art("mail change"), Art("mail set item"), Art("mail other") };
        AchieveManager trophies = achieve.transform.Find("Panel_Achieve/Contents").GetComponent<AchieveManager>();
        trophies.pool = Go("AchievePool", achieve.transform);
        trophies.prefab = Go("AchieveItem", held);
        foreach (string tab in new[] { "Panel_Single", "Panel_Multi" })
        {
            RankingListManager list = Go("Contents", ranking.transform.Find("Ranking/Panel_Ranking/Layout_Ranking/Panel_Main/" + tab
                                         + "/Layout_Right/Panel_List"), typeof(RankingListManager)).GetComponent<RankingListManager>();
            list.prefab = Go("RankItem", held); list.ObjLine = Go("Line", held); list.pool = Go("RankPool", held);
        }
        // The ranking's percentile sliders run 0-100 (100 = unranked), and its fourteen reward tiers hold their
        // highlight off until InfoSelect lights the player's one.
        foreach (string tab in new[] { "Panel_Single", "Panel_Multi", "Panel_Info" })
            Go("Slider", ranking.transform.Find("Ranking/Panel_Ranking/Layout_Ranking/Panel_Main/" + tab + "/Layout_Left/Panel_Box"),
               typeof(UnityEngine.UI.Slider)).GetComponent<UnityEngine.UI.Slider>().maxValue = 100f;
        Transform tiers = ranking.transform.Find("Ranking/Panel_Ranking/Layout_Ranking/Panel_Main/Panel_Info/Layout_Right/Panel_Main/Panel_List");
        for (int i = 0; i < 14; i++) Go("Panel_Item", Go("Panel_" + i, tiers).transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>().enabled = false;

        // The scene holds the promotion result popup hidden (OpenPromotionPopup shows it, OnClickOk hides it)
        // and the ticket-opening canvas off (Show turns it on, Close off).
        character.transform.Find("Panel_PromotionPopup").gameObject.SetActive(false);
        mainUI.transform.Find("CharacterTicketPopup").GetComponent<Canvas>().enabled = false;
        // The ticket and theme lists.
        CharacterTicketUIManager tickets = lobby.transform.Find("Panel_CharacterTicket").GetComponent<CharacterTicketUIManager>();
        tickets.pool = Go("TicketPool", lobby.transform);
        tickets.prefab = Go("TicketRow", held);
        TableTileUIManager themes = lobby.transform.Find("Panel_TableTile").GetComponent<TableTileUIManager>();
        themes.pool = Go("ThemePool", lobby.transform);
        themes.prefab = Go("ThemeRow", held);

        // Single-player: the drop and pass buttons' tutorial fingers are off until the tutorial points; the
        // tutorial's message box is a canvas of its own.
        foreach (string button in new[] { "Button_Drop", "Button_Pass" })
            Go("Canvas_Finger", gameUIManager.transform.Find(button), typeof(Canvas)).GetComponent<Canvas>().enabled = false;
        gameUI.transform.Find("Tutorial/Panel_Message").gameObject.AddComponent<Canvas>();
        Transform result = gameUI.transform.Find("Result");
        // Each seat's turn and lead markers (off until a turn), and the result panels' medals (index 3: none); their art
        // is a placeholder named for what it shows.
        foreach (string panel in panels)
            foreach (string marker in new[] { "Image_Turn", "Image_First" })
            {
                UnityEngine.UI.Image image = Go(marker, gameUIManager.transform.Find(panel), typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
                image.sprite = Art(marker == "Image_Turn" ? "turn" : "lead");
                image.enabled = false;
            }
        for (int i = 1; i <= 4; i++)
            Go("Image_Medal", result.Find("Layout_Players/Panel_Player" + i), typeof(UnityEngine.UI.Image), typeof(ImageSelecter)).GetComponent<ImageSelecter>().m_Sprites
                = new[] { Art("medal 1st"), Art("medal 2nd"), Art("medal 3rd"), Art("no medal") };

        root.SetActive(true);
        return root;
    }

    static GameObject Go(string name, Transform parent, params Type[] components)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    static Sprite Art(string name) { return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero); }

    /// <summary>A canvas that the scene holds disabled until its view opens it.</summary>
    static Canvas Popup(string name, Transform parent)
    {
        Canvas c = Go(name, parent, typeof(Canvas)).GetComponent<Canvas>();
        c.enabled = false;
        return c;
    }
}
