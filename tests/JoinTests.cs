/*
 * Checks how separate components work together in a scene: popups and their close button, the
 * click sound, the older immediate-mode menus, the game info label, the world pages of level
 * selection with touch and swipe, and the camera reset after a pinch. Most tests build a minimal
 * scene with EngineHost.Build or Asset and AddGameManager. They then drive it with SendMessage,
 * Press, TapGui, touches or messenger events, and read the results from GameState and GuiTexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class JoinTests : GameTest
{
    [Fact]
    public void PopupOpensWithTheInfoRowsAndClosesBackToThePreviousStatus()
    {
        // Install and the GameManager come before the popup objects, and the status is set to main
        // menu afterwards, so closing has a known status to return to.
        Install();
        AddGameManager();
        PopupActivator activator = null;
        CloseButton close = null;
        EngineHost.Build(() =>
        {
            Popup popup = Add<GUITexture>("Popup").gameObject.AddComponent<Popup>();
            close = AddChild<GUITexture>(popup, "CloseIcon").gameObject.AddComponent<CloseButton>();
            activator = Add<GUITexture>("Info").gameObject.AddComponent<PopupActivator>();
            activator.PopUpName = "about";
        });
        GameState.ChangeStatus(GameStates.Main_Menu_Selection);

        activator.SendMessage("OnMouseDown");
        EngineHost.Frame();

        Assert.Equal(GameStates.Pop_Up_Info, GameState.ActualGameStatus);
        // The popup's rows are the help text, the popup name as given, and the web site line.
        Assert.Equal(new[] { "Drag every piece to its place before the time runs out.", "about", "Visit the web site" }, GuiTexts());

        close.SendMessage("OnMouseDown");
        EngineHost.Frame();

        Assert.Equal(GameStates.Main_Menu_Selection, GameState.ActualGameStatus);
        // Closing restores the status that held before opening and leaves no GUIText rows.
        Assert.Empty(GuiTexts());

        // An unknown popup name still opens a popup, with a single fallback row.
        activator.PopUpName = "missing";
        activator.SendMessage("OnMouseDown");
        EngineHost.Frame();

        Assert.Equal(new[] { "This content is not available." }, GuiTexts());
    }

    [Fact]
    public void AButtonClickPlaysTheClickSoundOnce()
    {
        StartGame();
        EventSoundCode sound = GameObject.Find("ClickSound").GetComponent<EventSoundCode>();

        Run("click Training");

        // oneShotsPlayed must hold exactly one entry, the EventSoundCode clip.
        Assert.Equal(new[] { sound.Sound }, sound.audio.oneShotsPlayed);
    }

    [Fact]
    public void OldMenusDrawTheirButtonsAndTitles()
    {
        AddGameManager();
        Add<MainMenuGUI>();
        EngineHost.Frame();

        // TapGui presses an immediate-mode button by its label. Play sets time attack mode and
        // asks EngineHost to load the Game scene.
        TapGui("Play");

        Assert.Equal(GameModes.Game_TimeAttack, GameState.ActualGameMode);
        Assert.Equal("Game", EngineHost.RequestedLevel);

        // The difficulty menu is added only after the scope status and a non-default id of 3 are
        // set, so EASY visibly changes the id to 1.
        GameState.ChangeScopeStatus(GameStates.Difficulty_selection);
        GameState.ActualDiffucultyLevelId = 3;
        Add<DifficultyMenu>();
        EngineHost.Frame();
        Assert.Contains("Select Difficulty", GuiTexts());

        TapGui("EASY");

        Assert.Equal(1, GameState.ActualDiffucultyLevelId);
        Assert.Equal(GameStates.Level_selection, GameState.ActualGameStatus);

        Add<GUITexture>("Pause").gameObject.AddComponent<PauseMenu>();
        GameState.ChangeStatus(GameStates.Playng);
        // The pause button is pressed through ActionButtons, and Resume is then tapped in the
        // pause menu drawn in the next frame.
        Press(ActionButtons.pause_pause);
        EngineHost.Frame();

        TapGui("Resume");

        Assert.Equal(GameStates.Playng, GameState.ActualGameStatus);

        Add<GUITexture>("Message").gameObject.AddComponent<VisualMessageManager>();
        EngineHost.Frame();
        // A game_limitover event makes the message manager show the time-over text on two lines
        // joined by Environment.NewLine.
        Messenger.Invoke(RegisteredEvents.game_limitover.ToString());
        EngineHost.Frame();

        Assert.Contains("Time is over!" + Environment.NewLine + "Try again!!!", GuiTexts());
    }

    [Fact]
    public void GameInfoViewerShowsTheTemplatesNameAndVersion()
    {
        StartGame();

        // Only the prefix up to the version and a following space is checked.
        Assert.StartsWith("Jigsaw v.1.0 ", GameObject.Find("GameInfo").guiText.text);
    }

    [Fact]
    public void WorldPagesShowOnLevelSelectionSwipeAndStartALevel()
    {
        Install();
        // Prefab-like assets: an element with zero scale and its lock and star textures disabled,
        // and a page whose big element is that asset.
        GameObject element = EngineHost.Asset(() =>
        {
            GameObject go = new GameObject("Element");
            go.AddComponent<GUIText>();
            go.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
            go.transform.localScale = Vector3.zero;
            go.AddComponent<LevelSelectorElement>();
            AddChild<GUITexture>(go.transform, "LockTexture").enabled = false;
            AddChild<GUITexture>(go.transform, "StarTexture").enabled = false;
            return go;
        });
        WorldGameLevelSelector page = EngineHost.Asset(() =>
        {
            WorldGameLevelSelector selector = Add<GUITexture>("Page").gameObject.AddComponent<WorldGameLevelSelector>();
            AddChild<GUIText>(selector, "Title");
            selector.BigLevelSelectorElement = element;
            return selector.gameObject;
        }).GetComponent<WorldGameLevelSelector>();
        AddGameManager();
        WorldSelectorCode worlds = null;
        EngineHost.Build(() =>
        {
            Add<GamePuzzle>();
            Add<FingerGestures>();
            worlds = Add<GUITexture>("Worlds").gameObject.AddComponent<WorldSelectorCode>();
            worlds.worldGameLevelSelector = page;
        });
        GameState.ChangeStatus(GameStates.Difficulty_selection);
        EngineHost.Frame();
        // At difficulty selection no level element exists yet. Choosing easy creates them.
        Assert.Empty(UnityEngine.Object.FindSceneObjectsOfType(typeof(LevelSelectorElement)));

        Press(ActionButtons.difficulty_easy);

        // Two world pages with three elements: two in the first world and one in the second.
        Assert.Equal(2, UnityEngine.Object.FindSceneObjectsOfType(typeof(WorldGameLevelSelector)).Length);
        Assert.Equal(3, UnityEngine.Object.FindSceneObjectsOfType(typeof(LevelSelectorElement)).Length);
        GameObject tower = GameObject.Find("Level 2");
        GUITexture towerLock = tower.transform.FindChild("LockTexture").guiTexture;
        // Level 2 stands apart from Level 1, and its lock is shown at this point.
        Assert.NotEqual(GameObject.Find("Level 1").transform.position, tower.transform.position);
        Assert.True(towerLock.enabled);
        int opened = 0;
        Messenger<string, bool>.AddListener(RegisteredEvents.open_popup.ToString(), (id, contextual) => opened++);
        Vector3 at = tower.transform.position;
        // GUITexture positions are viewport fractions, so multiplying by the screen size gives the
        // tower's pixel point.
        Touch finger = new Touch { position = new Vector2(at.x * Screen.width, at.y * Screen.height), phase = TouchPhase.Began };
        // One Began frame, then three Moved frames, keep the finger on the locked tower. The popup
        // must open exactly once over these four frames.
        for (int i = 0; i < 4; i++)
        {
            Input.touches = new[] { finger };
            EngineHost.Frame();
            finger.phase = TouchPhase.Moved;
        }
        Input.touches = new Touch[0];
        Assert.Equal(1, opened);

        // A drag from x 800 to x 300 swipes right to left. Five frames later the second world,
        // index 1, is active.
        EngineHost.Drag(800, 100, 300, 100);
        EngineHost.Frames(5);

        Assert.Equal(1, worlds.ActiveWorldPosition);

        GameObject lake = GameObject.Find("Level 3");
        at = lake.transform.position;
        EngineHost.Tap(at.x * Screen.width, at.y * Screen.height);

        Assert.Equal("003", GameState.ActualLevel.Id);
        Assert.Equal(GameStates.Playng, GameState.ActualGameStatus);

        // Raising experience to 50 and returning to level selection hides the tower's lock.
        GameState.ActualPlayer.Experience = 50;
        GameState.ChangeStatus(GameStates.Level_selection);
        Assert.False(towerLock.enabled);
    }

    [Fact]
    public void CameraResetPutsBackTheCameraThatAPinchMoved()
    {
        Camera camera = null;
        CameraReset reset = null;
        EngineHost.Build(() =>
        {
            camera = Add<Camera>("Camera");
            camera.gameObject.AddComponent<SmartCamera>();
            camera.transform.position = new Vector3(0, 0, -10);
            Add<GUIText>("Pinch").gameObject.AddComponent<SmartCamerTest>();
            reset = Add<GUITexture>("Reset").gameObject.AddComponent<CameraReset>();
        });
        EngineHost.Frame();

        // Two touches moving apart by 10 each way form a pinch. The pinch moves the camera from z
        // -10 to about 10, to three decimals.
        Input.touches = new[]
        {
            new Touch { position = new Vector2(100, 100), deltaPosition = new Vector2(-10, 0), phase = TouchPhase.Moved },
            new Touch { position = new Vector2(300, 100), deltaPosition = new Vector2(10, 0), phase = TouchPhase.Moved },
        };
        EngineHost.Frame();
        Input.touches = new Touch[0];
        Assert.Equal(10, camera.transform.position.z, 3);

        // Reset puts the camera back at exactly its starting z.
        reset.SendMessage("OnMouseDown");

        Assert.Equal(-10, camera.transform.position.z);
    }
}
