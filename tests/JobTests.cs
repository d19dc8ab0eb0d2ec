using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
    private static readonly string[] menus = { "Menu", "MainMenuPanel", "MenuDifficulty", "InGameGUI", "MenuPause", "MenuGameOver", "MenuNextLevel" };

    [Fact]
    public void TitleGoesToTheMainMenuScene()
    {
        EngineHost.Scenes["title"] = () => { };
        EngineHost.Scenes["MainMenu"] = () => { };

        Add<GUITexture>("title").gameObject.AddComponent<title>().SendMessage("GoToMainMenu", "title animation");

        Assert.Equal(GameStates.Main_Menu_Selection, GameState.ActualGameStatus);
        Assert.Equal(GameStates.Main_Menu_Selection, GameState.ScopeGameStatus);
        Assert.Equal("MainMenu", EngineHost.RequestedLevel);
    }

    [Fact]
    public void MainMenuAndDifficultyButtonsSetModeAndDifficulty()
    {
        AddGameManager();
        ICButton button = Add<ICButton>();

        button.ClickAction = ActionButtons.mainmenu_play_timeattack;
        button.SendMessage("OnClick");
        Assert.Equal(GameModes.Game_TimeAttack, GameState.ActualGameMode);
        Assert.Equal(GameStates.Difficulty_selection, GameState.ActualGameStatus);
        Assert.Equal("Game", EngineHost.RequestedLevel);

        button.ClickAction = ActionButtons.mainmenu_play_standard;
        button.SendMessage("OnClick");
        Assert.Equal(GameModes.Game_Standard, GameState.ActualGameMode);

        foreach (Tuple<ActionButtons, int> difficulty in new[] { Tuple.Create(ActionButtons.difficulty_hard, 3), Tuple.Create(ActionButtons.difficulty_medium, 2), Tuple.Create(ActionButtons.difficulty_easy, 1) })
        {
            button.ClickAction = difficulty.Item1;
            button.SendMessage("OnClick");
            Assert.Equal(difficulty.Item2, GameState.ActualDiffucultyLevelId);
            Assert.Equal(GameStates.Level_selection, GameState.ActualGameStatus);
        }
    }

    [Fact]
    public void GuiManagerShowsTheMenuOfEachState()
    {
        EngineHost.Prefabs["LevelSelector"] = EngineHost.Asset(() => new GameObject("LevelSelector"));
        EngineHost.Build(() =>
        {
            ICGUIManager gui = Add<ICGUIManager>("GUI");
            foreach (string menu in menus.Concat(new[] { "UpdateMenu", "Camera" })) AddChild<UIWidget>(gui, menu);
        });
        EngineHost.Frame();

        foreach (Tuple<GameStates, string> shown in new[] { Tuple.Create(GameStates.Main_Menu_Selection, "MainMenuPanel"), Tuple.Create(GameStates.Pause_Paused, "MenuPause"),
                                                             Tuple.Create(GameStates.Difficulty_selection, "MenuDifficulty"), Tuple.Create(GameStates.Playng, "InGameGUI"),
                                                             Tuple.Create(GameStates.GameOver_Start, "MenuGameOver"), Tuple.Create(GameStates.Level_completed_start, "MenuNextLevel") })
        {
            GameState.ChangeStatus(shown.Item1);
            Assert.Equal(menus.Where(m => m == shown.Item2 || (m == "Menu" && shown.Item2 == "MainMenuPanel")),
                         menus.Where(m => GameObject.Find(m).transform.localPosition.x == 0));
        }

        GameState.ChangeStatus(GameStates.Level_selection);
        GameObject selector = GameObject.Find("LevelSelector(Clone)");
        Assert.Equal("Camera", selector.transform.parent.name);
        Assert.All(menus, m => Assert.Equal(-5000, GameObject.Find(m).transform.localPosition.x));

        GameState.ChangeStatus(GameStates.Level_selected);
        Assert.False(selector);
    }

    [Fact]
    public void LevelSelectorListsAWorldsLevelsAndMovesToTheNextWorld()
    {
        Install();
        AddGameManager();
        GameState.ActualPlayer.CompletedLevelsId.Add("001");
        EngineHost.Prefabs["LevelItemTemplate"] = EngineHost.Asset(() => NewLevelItem("LevelItemTemplate").gameObject);
        GameObject prefab = EngineHost.Asset(() =>
        {
            GameObject root = new GameObject("LevelSelector");
            AddChild<UITable>(root.transform, "LevelsElements");
            AddChild<Camera>(root.transform, "ElementCamera");
            root.AddComponent<ICLevelSelector>().ActualGroupInfoLabel = AddChild<UILabel>(root.transform, "GroupLabel");
            return root;
        });
        UnityEngine.Object.Instantiate(prefab);

        Assert.Equal("World 1", Text("GroupLabel"));
        Assert.Equal(new[] { "Level 1(Clone)", "Level 2(Clone)" }, items());
        Assert.Equal("Completed!", GameObject.Find("Level 1(Clone)").transform.FindChild("02_LevelStatus").GetComponent<UILabel>().text);
        Transform tower = GameObject.Find("Level 2(Clone)").transform;
        Assert.Equal("Locked!", tower.FindChild("02_LevelStatus").GetComponent<UILabel>().text);
        Assert.Equal("50", tower.FindChild("05_LevelInfo").GetComponent<UILabel>().text);

        Press(ActionButtons.select_levelgroup_change);
        Assert.Equal("World 2", Text("GroupLabel"));
        Assert.Equal(new[] { "Level 3(Clone)" }, items());

        Press(ActionButtons.select_levelgroup_change);
        Assert.Equal("World 1", Text("GroupLabel"));
    }

    private static string[] items()
    {
        Transform container = GameObject.Find("LevelsElements").transform;
        return Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name).ToArray();
    }

    /// <summary>Both timers, started in play as a level's difficulty starts them.</summary>
    private static GUIText startTimers(GameModes mode, float timeLimit)
    {
        GUIText timer = Add<GUIText>("Timer");
        timer.gameObject.AddComponent<Timer>();
        Add<UILabel>("ICTimer").gameObject.AddComponent<ICTimer>();
        EngineHost.Frame();
        GameState.ActualGameMode = mode;
        GameState.ChangeStatus(GameStates.Playng);
        Messenger<float>.Invoke(RegisteredEvents.set_timer.ToString(), timeLimit);
        return timer;
    }

    [Fact]
    public void TimersCountUpInTrainingAndStopWhilePaused()
    {
        GUIText timer = startTimers(GameModes.Game_Standard, 0);

        EngineHost.Frames(2.5f);
        Assert.Equal("00.02", timer.text);
        Assert.Equal("00'02''", Text("ICTimer"));

        GameState.ChangeStatus(GameStates.Pause_Paused);
        EngineHost.Frames(3);
        GameState.ChangeStatus(GameStates.Playng);
        EngineHost.Frames(1);

        Assert.Equal("00.03", timer.text);
        Assert.Equal("00'03''", Text("ICTimer"));
    }

    [Fact]
    public void CountdownEndsInGameOver()
    {
        AddGameManager();
        GUIText timer = startTimers(GameModes.Game_TimeAttack, 2);

        EngineHost.Frames(1);
        Assert.Equal(GameStates.Playng, GameState.ActualGameStatus);
        Assert.StartsWith("00.00.", timer.text);

        EngineHost.Frames(1.5f);
        Assert.Equal(GameStates.GameOver_Start, GameState.ActualGameStatus);
        Assert.Equal("00.00.0", timer.text);
        Assert.Equal("00'00''0", Text("ICTimer"));
    }

    [Fact]
    public void PauseMenuThroughTheGameManager()
    {
        AddGameManager();
        Light light = Add<Light>();
        GameState.ChangeStatus(GameStates.Playng);

        Press(ActionButtons.pause_pause);
        Assert.Equal(GameStates.Pause_Paused, GameState.ActualGameStatus);
        Assert.True(light.intensity < 0.001f);

        Press(ActionButtons.pause_resume);
        Assert.Equal(GameStates.Playng, GameState.ActualGameStatus);
        Assert.Equal(1f, light.intensity);

        Press(ActionButtons.pause_next_level);
        Assert.Equal(GameStates.Level_selection, GameState.ActualGameStatus);

        Press(ActionButtons.pause_pause);
        Assert.Equal(GameStates.Difficulty_selection, GameState.ActualGameStatus);

        Press(ActionButtons.pause_back_to_mainmenu);
        Assert.Equal(GameStates.Main_Menu_Selection, GameState.ActualGameStatus);
        Assert.Equal(GameModes.Main_Menu, GameState.ActualGameMode);
        Assert.Equal("MainMenu", EngineHost.RequestedLevel);
    }

    [Fact]
    public void SoundSwitchFadesTheVolumeOutAndBack()
    {
        AudioSource sound = Add<AudioSource>("SoundManager");
        sound.tag = "SoundManager";
        sound.gameObject.AddComponent<SoundManager>();
        SoundSwitch soundSwitch = Add<GUITexture>("Sound").gameObject.AddComponent<SoundSwitch>();
        soundSwitch.SoundOff = new Texture();
        EngineHost.Frame();

        soundSwitch.SendMessage("OnMouseDown");
        EngineHost.Frames(5);
        Assert.True(sound.volume < 0.01f);
        Assert.Same(soundSwitch.SoundOff, soundSwitch.guiTexture.texture);

        soundSwitch.SendMessage("OnMouseDown");
        EngineHost.Frames(5);
        Assert.True(sound.volume > 0.99f);
    }

    [Fact]
    public void MusicSwitchesForPlayAndBackOnCompletion()
    {
        GamePuzzle puzzle = StartLevel();
        SoundManager sound = GameObject.FindWithTag("SoundManager").GetComponent<SoundManager>();
        Assert.Same(sound.InGameMusic, sound.audio.clip);

        PlaceAll(puzzle);

        Assert.Same(sound.AudioMainMusic, sound.audio.clip);
    }

    [Fact]
    public void ShareButtonsPostTheSummaryAndIconOnceLoggedIn()
    {
        GamePuzzle puzzle = StartLevel();
        PlaceAll(puzzle);
        ICSocialManager.FBLogout();
        ICSocialManager.TWLogout();
        SocialPost.Sent.Clear();
        byte[] icon = File.ReadAllBytes(Path.Combine(Documents, "packages/001/icon.png"));

        Press(ActionButtons.social_FB_post);
        Press(ActionButtons.social_TW_post);
        Assert.Empty(SocialPost.Sent);
        EngineHost.Frames(0.2f);

        Assert.Equal(new[] { "Facebook", "Twitter" }, SocialPost.Sent.Select(p => p.Network));
        Assert.All(SocialPost.Sent, p => Assert.Equal(icon, p.Image));
        Assert.Contains("Level difficulty: EASY (30 pieces)", SocialPost.Sent[0].Text);
        Assert.Contains("Time:" + Text("Time"), SocialPost.Sent[1].Text);
    }

    [Fact]
    public void LinksOpenAndExitQuits()
    {
        AddGameManager();
        Press(ActionButtons.social_link_fb);
        Press(ActionButtons.social_link_tw);
        ICButtonExtLink link = Add<ICButtonExtLink>();
        link.externalLink = "www.example.org";
        link.SendMessage("OnClick");
        link.externalLink = "https://example.org/a";
        link.SendMessage("OnClick");

        Assert.Equal(new[] { "http://www.facebook.com/Velvarexion", "http://www.twitter.com/VelvaRex", "http://www.example.org", "https://example.org/a" }, EngineHost.OpenedUrls);

        ExitButton exit = AddButton<ExitButton>(100, 100);
        GameState.ChangeStatus(GameStates.Pop_Up_Info);
        EngineHost.Tap(100, 100);
        Assert.False(EngineHost.QuitRequested);

        GameState.ChangeStatus(GameStates.Main_Menu_Selection);
        EngineHost.Tap(100, 100);
        Assert.True(EngineHost.QuitRequested);

        EngineHost.QuitRequested = false;
        exit.SendMessage("OnMouseDown");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void OverlaysShowTheirValues()
    {
        GameState.ActualPlayer.Experience = 42;
        GameState.ChangeStatus(GameStates.Playng);
        GUIText exp = Add<GUIText>("Exp");
        exp.gameObject.AddComponent<ExpCounter>();
        GUIText version = Add<GUIText>("Version");
        version.gameObject.AddComponent<VersionVisualizer>();
        GUIText log = Add<GUIText>("Log");
        log.gameObject.AddComponent<LogWindow>();
        GUIText files = Add<GUIText>("Files");
        files.gameObject.AddComponent<LogFileSystem>();

        EngineHost.Frame();

        Assert.Equal("Exp. 42", exp.text);
        Assert.Equal("v. 1.0.4.0", version.text);
        Assert.Contains("ActualGameStatus : Playng", log.text);
        Assert.Contains("Player Experience: 42", log.text);
        Assert.Contains("BaseDocumentLocation         : " + Documents, files.text);
    }

    [Fact]
    public void ModalWindowAndLoadingFadeOnTheirKeys()
    {
        ICModalWindow modal = null;
        ICLoading loading = null;
        EngineHost.Build(() =>
        {
            modal = Add<ICModalWindow>("Modal");
            modal.RootPanel = AddChild<UIWidget>(modal, "Panel").gameObject;
            modal.Background = AddChild<UISprite>(modal, "Background");
            loading = Add<UIWidget>("Loading").gameObject.AddComponent<ICLoading>();
        });
        EngineHost.Frames(1);
        Assert.Equal(0, modal.RootPanel.GetComponent<UIWidget>().alpha);
        Assert.Equal(0, loading.GetComponent<UIWidget>().alpha);
        Assert.Equal(new Vector3(984, 728, 0).ToString(), modal.Background.transform.localScale.ToString());

        EngineHost.Key(KeyCode.A);
        EngineHost.Key(KeyCode.Q);
        EngineHost.Frames(1);
        Assert.Equal(1, modal.RootPanel.GetComponent<UIWidget>().alpha);
        Assert.Equal(1, loading.GetComponent<UIWidget>().alpha);

        EngineHost.Key(KeyCode.S);
        EngineHost.Key(KeyCode.W);
        EngineHost.Frames(1);
        Assert.Equal(0, modal.RootPanel.GetComponent<UIWidget>().alpha);
        Assert.Equal(0, loading.GetComponent<UIWidget>().alpha);
    }
}
