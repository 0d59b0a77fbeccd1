using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Screens built as the scene would hold them, run on the engine stand-in's loop; a button press calls
// the method the scene's button is wired to.
public class ScreenTests
{
    static GameObject NewScene(string managerName)
    {
        // Cached manager instances look again only once their old objects count as destroyed.
        foreach (GameObject g in Engine.AllGameObjects()) UnityEngine.Object.DestroyImmediate(g);
        Engine.Reset();
        // StateManager's Start needs the whole lobby; only its button methods are used here.
        GameObject state = new GameObject("StateManager");
        state.AddComponent<StateManager>().enabled = false;
        GameObject canvas = new GameObject("Canvas", typeof(Canvas));
        GameObject manager = new GameObject(managerName);
        manager.transform.SetParent(canvas.transform);
        return manager;
    }

    [Fact]
    public void ExitPromptWaitsForItsButtonAndActsOnTheOnePressed()
    {
        string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "English");
        try
        {
            MessageBoxManager box = NewScene("MessageBox").AddComponent<MessageBoxManager>();
            SettingUIManager setting = new GameObject("Setting").AddComponent<SettingUIManager>();
            MyLocalize.Init();
            Canvas canvas = box.transform.parent.GetComponent<Canvas>();

            setting.OnButtonExitGame();
            Engine.Run(3f);
            Assert.True(canvas.enabled);
            Assert.Equal("Quit the game?", box.transform.FindChild("Text_Message").GetComponent<Text>().text);
            Assert.True(box.transform.FindChild("Button_Yes").gameObject.activeSelf);
            Assert.False(box.transform.FindChild("Button_OK").gameObject.activeSelf);

            box.gameObject.SendMessage("OnClickNo");
            Engine.Run(1f);
            Assert.False(canvas.enabled);
            Assert.False(Engine.QuitRequested);

            setting.OnButtonExitGame(); // NO let the prompt be asked again
            Engine.Run(1f);
            Assert.True(canvas.enabled);
            box.gameObject.SendMessage("OnClickYes");
            Assert.True(Engine.RunUntil(() => Engine.QuitRequested, 1f));
            Assert.Empty(Engine.Errors);
        }
        finally { Environment.SetEnvironmentVariable("GAME_LANGUAGE", language); }
    }

    [Fact]
    public void HowToPlayPagesForwardAndBackAndStopsAtTheEnds()
    {
        GameObject how = NewScene("HowToPlay");
        Transform main = how.transform.FindChild("Panel_HowToPlay").FindChild("Layout_HowtoPlay").FindChild("Panel_Main");
        DragSnapper snapper = main.FindChild("Panel_Page").gameObject.AddComponent<DragSnapper>();
        snapper.itemCount = 4; // the inspector's page count
        Button[] pages = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            pages[i] = new GameObject("Button_" + i, typeof(Button)).GetComponent<Button>();
            pages[i].transform.SetParent(main.FindChild("Panel_PageButton"));
        }
        HowToPlayUIManager screen = how.AddComponent<HowToPlayUIManager>();
        Button prev = main.FindChild("Button_Left").GetComponent<Button>();
        Button next = main.FindChild("Button_Right").GetComponent<Button>();
        ScrollRect scroll = snapper.GetComponent<ScrollRect>();

        Action<int> shows = page =>
        {
            for (int i = 0; i < 4; i++) Assert.Equal(i != page, pages[i].interactable); // the page's own button marks it
            Assert.Equal(page > 0, prev.interactable);
            Assert.Equal(page < 3, next.interactable);
            Assert.Equal(page / 3f, scroll.horizontalNormalizedPosition, 3);
        };

        StateManager.instance.OpenHowToPlay();
        shows(0);
        screen.OnClickPrev();
        shows(0);
        screen.OnClickNext();
        shows(1);
        screen.OnClickNext();
        screen.OnClickNext();
        shows(3);
        screen.OnClickNext();
        shows(3);
        screen.OnClickPrev();
        shows(2);

        scroll.horizontalNormalizedPosition = 0.2f; // a drag left it nearest the second page
        snapper.OnEndDrag(new PointerEventData());
        shows(1);
        screen.OnClickPageNum("9");
        shows(3);
        Assert.Empty(Engine.Errors);
    }
}
