/*
 * Drives the game from start to finish through the test base: StartGame or a level start, then Run
 * with "click" or "key" commands, EngineHost to advance frames, and GameState plus scene lookups
 * to read the results. The tests cover the scene and state flow from the title through the menus,
 * level selection by world, the in-game timers and countdown, pausing and restarting, music fades,
 * sharing, outside links, quitting, popups and modal fades. The "Older" tests attach a legacy
 * component by hand to a bare scene. They drive it with SendMessage, taps or messenger events
 * instead of the UI. The static menus array fixes the order in which shown panels are compared.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>The jobs as the start joins them: its scenes, its buttons, its typed lines.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Order matters here. GuiManagerShowsTheMenuOfEachState filters this array for both the
    /// expected and the actual panels, so both sequences come out in this order and are compared
    /// element by element.
    /// </summary>
    private static readonly string[] menus = { "Menu", "MainMenuPanel", "MenuDifficulty", "InGameGUI", "MenuPause", "MenuGameOver", "MenuNextLevel" };

    [Fact]
    public void TitleGoesToTheMainMenuScene()
    {
        StartGame();

        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Right after start, both the current status and the scope status are expected to be main
        // menu selection.
        Assert.Equal(GameStates.Main_Menu_Selection, GameState.ActualGameStatus);
        Assert.Equal(GameStates.Main_Menu_Selection, GameState.ScopeGameStatus);
        Assert.True(Shown("MainMenuPanel"));
    }

    [Fact]
    public void MainMenuAndDifficultyButtonsSetModeAndDifficulty()
    {
        StartGame();

        // Training sets the standard mode and loads the Game scene while the status moves to
        // difficulty selection. Hard then stores difficulty id 3.
        Run("click Training");
        Assert.Equal(GameModes.Game_Standard, GameState.ActualGameMode);
        Assert.Equal(GameStates.Difficulty_selection, GameState.ActualGameStatus);
        Assert.Equal("Game", Application.loadedLevelName);

        Run("click Hard");
        Assert.Equal(3, GameState.ActualDiffucultyLevelId);
        Assert.Equal(GameStates.Level_selection, GameState.ActualGameStatus);
    }

    [Fact]
    public void GuiManagerShowsTheMenuOfEachState()
    {
        StartGame();

        // Each pair is a status and the one panel expected to be visible in it.
        foreach (Tuple<GameStates, string> shown in new[] { Tuple.Create(GameStates.Main_Menu_Selection, "MainMenuPanel"), Tuple.Create(GameStates.Pause_Paused, "MenuPause"),
                                                             Tuple.Create(GameStates.Difficulty_selection, "MenuDifficulty"), Tuple.Create(GameStates.Playng, "InGameGUI"),
                                                             Tuple.Create(GameStates.GameOver_Start, "MenuGameOver"), Tuple.Create(GameStates.Level_completed_start, "MenuNextLevel") })
        {
            GameState.ChangeStatus(shown.Item1);
            // The expected panels are the pair's panel, plus "Menu" only for the main menu status.
            // The actual panels are every name in menus for which Shown is true, so a panel left
            // visible from an earlier status fails the check.
            Assert.Equal(menus.Where(m => m == shown.Item2 || (m == "Menu" && shown.Item2 == "MainMenuPanel")), menus.Where(Shown));
        }

        GameState.ChangeStatus(GameStates.Level_selection);
        // Level selection shows no menu panel. Instead, a cloned LevelSelector is expected under
        // the Camera object.
        GameObject selector = GameObject.Find("LevelSelector(Clone)");
        Assert.Equal("Camera", selector.transform.parent.name);
        Assert.DoesNotContain(menus, m => Shown(m));

        GameState.ChangeStatus(GameStates.Level_selected);
        // Unity's bool conversion of a GameObject is false once the object is destroyed, so this
        // checks that leaving level selection removes the selector.
        Assert.False(selector);
    }

    [Fact]
    public void LevelSelectorListsAWorldsLevelsAndMovesToTheNextWorld()
    {
        StartGame();
        // Level 001 is recorded as completed and saved before navigating, so the first tower can
        // show its completed status.
        GameState.ActualPlayer.AddLevelCompleted(new GameLevel { Id = "001" });
        GameState.ActualPlayer.Save();

        Run("click Play");
        Run("click Easy");

        Assert.Equal("World 1", Text("GroupLabel"));
        // World 1 holds two levels and World 2 holds one. A second Next World from the last world
        // wraps back to World 1.
        Assert.Equal(new[] { "Level 1(Clone)", "Level 2(Clone)" }, items());
        Assert.Equal("Completed!", GameObject.Find("Level 1(Clone)").transform.FindChild("02_LevelStatus").GetComponent<UILabel>().text);
        Transform tower = GameObject.Find("Level 2(Clone)").transform;
        Assert.Equal("Locked!", tower.FindChild("02_LevelStatus").GetComponent<UILabel>().text);
        Assert.Equal("50", tower.FindChild("05_LevelInfo").GetComponent<UILabel>().text);

        Run("click Next World");
        Assert.Equal("World 2", Text("GroupLabel"));
        Assert.Equal(new[] { "Level 3(Clone)" }, items());

        Run("click Next World");
        Assert.Equal("World 1", Text("GroupLabel"));
    }

    /// <summary>
    /// Returns the names of the LevelsElements children in child index order, so the assertions
    /// also check the order of the level items.
    /// </summary>
    private static string[] items()
    {
        Transform container = GameObject.Find("LevelsElements").transform;
        return Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).name).ToArray();
    }

    [Fact]
    public void TimersCountUpInTrainingAndStopWhilePaused()
    {
        // The older timer is added before the level starts, so it runs alongside the in-game Timer
        // label.
        ToLevelSelection("Training");
        GUIText older = AddOlderTimer();
        Run("click Level 1(Clone)");

        EngineHost.Frames(2.5f);
        // An elapsed 2.5 shows as 02 on both timers, so the fraction is dropped. The older timer
        // separates with dots, the in-game label with apostrophes.
        Assert.Equal("00.02", older.text);
        Assert.Equal("00'02''", Text("Timer"));

        Run("click Pause");
        EngineHost.Frames(3);
        Run("click Resume");
        EngineHost.Frames(1);

        // Run time is 2.5 before the pause plus 1 after it, 3.5 in total, shown as 03. The 3 spent
        // paused are not counted.
        Assert.Equal("00.03", older.text);
        Assert.Equal("00'03''", Text("Timer"));
    }

    [Fact]
    public void CountdownEndsInGameOver()
    {
        StartLevel();

        // At easy the limit is 240, so 239 still leaves time. The 1.5 that follows passes 240 and
        // ends the level with the Lose message.
        EngineHost.Frames(239);
        Assert.Equal(GameStates.Playng, GameState.ActualGameStatus);

        EngineHost.Frames(1.5f);
        Assert.Equal(GameStates.GameOver_Start, GameState.ActualGameStatus);
        Assert.Equal("00'00''0", Text("Timer"));
        Assert.True(Shown("MenuGameOver"));
        Assert.Equal("Lose", GameObject.Find("Message").guiTexture.texture.name);
    }

    [Fact]
    public void OlderCountdownEndsInGameOver()
    {
        // This is a bare scene. The older timer is driven by messenger events only, with the mode
        // set to time attack and a limit of 2 sent through set_timer.
        GUIText timer = AddOlderTimer();
        int over = 0;
        // Counts game_limitover events so the test can tell whether the limit has been reported
        // yet.
        Messenger.AddListener(RegisteredEvents.game_limitover.ToString(), () => over++);
        EngineHost.Frame();
        GameState.ActualGameMode = GameModes.Game_TimeAttack;
        GameState.ChangeStatus(GameStates.Playng);
        Messenger<float>.Invoke(RegisteredEvents.set_timer.ToString(), 2);

        // After 1 of the 2, the limit has not been reported. After 1.5 more, 2.5 in total, it has,
        // and the display is zeroed.
        EngineHost.Frames(1);
        Assert.Equal(0, over);
        Assert.StartsWith("00.00.", timer.text);

        EngineHost.Frames(1.5f);
        Assert.NotEqual(0, over);
        Assert.Equal("00.00.0", timer.text);
    }

    /// <summary>
    /// Restart and Choose Level start the level again: its countdown from the limit, with the
    /// lights of play; restarted in the pause, both timers wait at the limit.
    /// </summary>
    [Fact]
    public void PauseMenuRestartsChoosesALevelAndLeaves()
    {
        ToLevelSelection("Play");
        GUIText older = AddOlderTimer();
        Run("click Level 1(Clone)");
        // The scene's Light is expected to go dark (below 0.001) in the pause and to return to 1
        // in play.
        Light light = GameObject.Find("Light").GetComponent<Light>();
        EngineHost.Frames(2);

        Run("click Pause");
        Assert.Equal(GameStates.Pause_Paused, GameState.ActualGameStatus);
        Assert.True(Shown("MenuPause"));
        Assert.True(light.intensity < 0.001f);

        // A shared check after each way of restarting. One frame after play resumes, the level is
        // in play with full light, and both countdowns are past their first second, at 03 58.
        Action playsAfresh = () =>
        {
            EngineHost.Frames(1);
            Assert.Equal(GameStates.Playng, GameState.ActualGameStatus);
            Assert.Equal(1f, light.intensity);
            Assert.StartsWith("03.58.", older.text);
            Assert.StartsWith("03'58''", Text("Timer"));
        };

        Run("click Restart");
        // Two frames after Restart, still paused, both timers read 03 59, the first second of the
        // 240 limit. So the restart resets the countdown and the pause holds it there.
        EngineHost.Frames(2);
        Assert.StartsWith("03.59.", older.text);
        Assert.StartsWith("03'59''", Text("Timer"));
        Run("click Resume");
        playsAfresh();

        Run("click Pause");
        // Choose Level leaves the pause for level selection. Starting Level 1 again must give the
        // same fresh countdown and light as Restart.
        Run("click Choose Level");
        Assert.Equal(GameStates.Level_selection, GameState.ActualGameStatus);
        Run("click Level 1(Clone)");
        playsAfresh();

        Run("click Pause");
        // Main Menu from the pause resets the mode as well as the status, and loads the MainMenu
        // scene.
        Run("click Main Menu");
        Assert.Equal(GameStates.Main_Menu_Selection, GameState.ActualGameStatus);
        Assert.Equal(GameModes.Main_Menu, GameState.ActualGameMode);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void SoundButtonFadesTheMusicOutAndBack()
    {
        StartGame();
        // The music is the AudioSource on the object tagged SoundManager.
        AudioSource music = GameObject.FindWithTag("SoundManager").audio;

        Run("click Sound");
        EngineHost.Frames(2);
        // Fading out takes only 2 frames to fall below 0.1. Fading back takes 3 frames to rise
        // above 0.9.
        Assert.True(music.volume < 0.1f);

        Run("click Sound");
        EngineHost.Frames(3);
        Assert.True(music.volume > 0.9f);
    }

    [Fact]
    public void OlderSoundSwitchFadesTheVolumeOutAndBack()
    {
        // A hand-built sound manager, tagged with the same tag the scene tests look up with
        // FindWithTag.
        AudioSource sound = Add<AudioSource>("SoundManager");
        sound.tag = "SoundManager";
        sound.gameObject.AddComponent<SoundManager>();
        SoundSwitch soundSwitch = Add<GUITexture>("Sound").gameObject.AddComponent<SoundSwitch>();
        // A SoundOff texture is assigned so the test can check that the switch shows it while
        // muted.
        soundSwitch.SoundOff = new Texture();
        EngineHost.Frame();

        soundSwitch.SendMessage("OnMouseDown");
        // Five frames bring the volume below 0.01, and after the second press, back above 0.99.
        EngineHost.Frames(5);
        Assert.True(sound.volume < 0.01f);
        Assert.Same(soundSwitch.SoundOff, soundSwitch.guiTexture.texture);

        soundSwitch.SendMessage("OnMouseDown");
        EngineHost.Frames(5);
        Assert.True(sound.volume > 0.99f);
    }

    /// <summary>
    /// The SoundManager kept from the main menu hears a press before the Game scene's GameManager,
    /// so the level's own press finds the state not yet in play: the in-game track starts with the
    /// first press during play.
    /// </summary>
    [Fact]
    public void MusicSwitchesOnThePressesOfPlayAndBackOnCompletion()
    {
        GamePuzzle puzzle = StartLevel();
        SoundManager sound = GameObject.FindWithTag("SoundManager").GetComponent<SoundManager>();
        // Before any press in play, the main music is still the clip. The pause press is the first
        // one in play, and it swaps in the in-game track.
        Assert.Same(sound.AudioMainMusic, sound.audio.clip);

        Run("click Pause");
        Assert.Same(sound.InGameMusic, sound.audio.clip);
        Run("click Resume");

        PlaceAll(puzzle);
        // Placing every piece completes the level, and completion brings back the main track.
        Assert.Same(sound.AudioMainMusic, sound.audio.clip);
    }

    /// <summary>Posts built without a picture are sent as text, or as text with a link.</summary>
    [Fact]
    public void ShareButtonsPostTheSummaryAndIconOnceLoggedIn()
    {
        GamePuzzle puzzle = StartLevel();
        PlaceAll(puzzle);
        // Both networks are logged out first, so the button presses below start from a logged-out
        // state. Sent is cleared so only this test's posts are counted.
        ICSocialManager.FBLogout();
        ICSocialManager.TWLogout();
        SocialPost.Sent.Clear();
        // The level's icon file in the documents folder supplies the expected image bytes of both
        // posts.
        byte[] icon = File.ReadAllBytes(Path.Combine(Documents, "packages/001/icon.png"));

        Run("click Facebook");
        Run("click Twitter");

        // Facebook posts the difficulty summary and Twitter posts the time shown in LevelTime.
        // Both carry the icon.
        Assert.Equal(new[] { "Facebook", "Twitter" }, SocialPost.Sent.Select(p => p.Network));
        Assert.All(SocialPost.Sent, p => Assert.Equal(icon, p.Image));
        Assert.Contains("Level difficulty: EASY (30 pieces)", SocialPost.Sent[0].Text);
        Assert.Contains("Time:" + Text("LevelTime"), SocialPost.Sent[1].Text);

        SocialPost.Sent.Clear();
        // Posts built directly, from text alone or from text with title, link, caption and picture
        // address, keep their text and link but carry no image bytes.
        ICSocialManager.FBSendPost(new FBPost("Text only"));
        ICSocialManager.FBSendPost(new FBPost("With a link", "Title", "http://www.example.org", "Caption", "http://www.example.org/icon.png"));
        ICSocialManager.TWSendPost(new TWPost("Tweet only"));

        Assert.Equal(new[] { "Text only", "With a link", "Tweet only" }, SocialPost.Sent.Select(p => p.Text));
        Assert.Equal("http://www.example.org", SocialPost.Sent[1].Link);
        Assert.All(SocialPost.Sent, p => Assert.Empty(p.Image));
    }

    [Fact]
    public void LinksOpenAndExitQuits()
    {
        StartGame();

        Run("click Facebook Page");
        Run("click Twitter Page");
        // OpenedUrls lists the pages in click order.
        Assert.Equal(new[] { "http://www.facebook.com/Velvarexion", "http://www.twitter.com/VelvaRex" }, EngineHost.OpenedUrls);

        Run("click Exit");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void OlderExitButtonQuitsOutsideThePopupOnly()
    {
        // The exit button sits at screen point 100,100, so a tap there hits it.
        AddGameManager();
        AddButton<ExitButton>(100, 100);

        // In the info popup status a tap on the button must not quit. Back in main menu selection,
        // the same tap does.
        GameState.ChangeStatus(GameStates.Pop_Up_Info);
        EngineHost.Tap(100, 100);
        Assert.False(EngineHost.QuitRequested);

        GameState.ChangeStatus(GameStates.Main_Menu_Selection);
        EngineHost.Tap(100, 100);
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>
    /// The Info popup with its text, picture and link, whatever other activators the scene holds;
    /// then a level's credits, which have neither.
    /// </summary>
    [Fact]
    public void InfoAndLevelCreditsPopupsShowTheirOwnContent()
    {
        StartGame();
        UITexture picture = GameObject.Find("ModalImage").GetComponent<UITexture>();
        // A second activator with another popup name checks that clicking Info opens its own
        // popup, not the popup of whichever activator is found first.
        new GameObject("Other Info").AddComponent<ICPopupActivator>().PopUpName = "error";
        EngineHost.Frame();

        Run("click Info");
        Assert.True(Shown("Modal"));
        Assert.Equal("Drag every piece to its place before the time runs out.", Text("ModalText").Trim());
        // The Info popup fills ModalImage with a picture. Level credits leave it empty and hide
        // the Link button.
        Assert.NotNull(picture.mainTexture);
        Run("click Link");
        // Link opens exactly one address, the one belonging to the Info content.
        Assert.Equal(new[] { "http://www.example.org" }, EngineHost.OpenedUrls);

        Run("click Close");
        Assert.False(Shown("Modal"));

        Run("click Play");
        Run("click Easy");
        // At this point, clicking Level 2 opens its credits in the same modal.
        Run("click Level 2(Clone)");
        Assert.True(Shown("Modal"));
        Assert.Equal("Tower: placeholder picture.", Text("ModalText").Trim());
        Assert.Null(picture.mainTexture);
        Assert.False(Shown("Link"));
    }

    [Fact]
    public void ModalWindowAndLoadingFadeOnTheirKeys()
    {
        StartGame();
        UIWidget modal = GameObject.Find("Background").GetComponent<UIWidget>();
        UIWidget loading = GameObject.Find("Loading").GetComponent<UIWidget>();
        Assert.Equal(0, modal.alpha);
        Assert.Equal(0, loading.alpha);
        // The modal background's scale is compared on its formatted text rather than as exact
        // floats.
        Assert.Equal(new Vector3(984, 728, 0).ToString(), modal.transform.localScale.ToString());

        // A and Q fade the modal and the loading screen in, and S and W fade them out. One frame
        // is enough to reach full or zero alpha.
        Run("key A");
        Run("key Q");
        EngineHost.Frames(1);
        Assert.Equal(1, modal.alpha);
        Assert.Equal(1, loading.alpha);

        Run("key S");
        Run("key W");
        EngineHost.Frames(1);
        Assert.Equal(0, modal.alpha);
        Assert.Equal(0, loading.alpha);
    }
}
