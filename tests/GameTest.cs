using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game keeps its state in statics: each test starts from an empty scene, empty listener
/// tables, a fresh game state and an empty documents folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly string Assets = findAssets();
    private static readonly string remoteVersion = GameSettingsManager.GameDataVersion_RemotePath;
    private static readonly string remoteEntryPoint = GameSettingsManager.EntryPoint_RemotePath;
    protected readonly string Documents = Directory.CreateTempSubdirectory("jigsaw-test").FullName;

    protected GameTest()
    {
        EngineHost.Reset();
        Messenger.ResetListeners();
        Messenger<string>.ResetListeners();
        Messenger<float>.ResetListeners();
        Messenger<ActionButtons>.ResetListeners();
        Messenger<GameObject>.ResetListeners();
        Messenger<PuzzleInfo>.ResetListeners();
        Messenger<GameResource>.ResetListeners();
        Messenger<string, bool>.ResetListeners();
        Messenger<GameLevel, int>.ResetListeners();
        // GameState's own listener is added once, by its static constructor.
        typeof(GameState).GetMethod("AddListeners", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        GameState.ActualGameStatus = GameStates.Game_Start;
        GameState.ScopeGameStatus = GameStates.Game_Start;
        GameState.ActualGameMode = GameModes.Undefinded;
        GameState.ActualDiffucultyLevelId = 1;
        GameState.ActualLevel = new GameLevel();
        GameState.ActualGroupLevels = null;
        GameState.ActualPlayer = new Player { Name = "Test", CompletedLevelsId = new List<string>() };
        Application.dataPath = Assets;
        Application.persistentDataPath = Documents;
        Screen.width = 1024;
        Screen.height = 768;
        GameSettingsManager.GameDataVersion_RemotePath = remoteVersion;
        GameSettingsManager.EntryPoint_RemotePath = remoteEntryPoint;
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(Documents, true);
    }

    private static string findAssets()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "Assets");
    }

    protected static T Add<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    protected static T AddChild<T>(Component parent, string name) where T : Component
    {
        T child = Add<T>(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>A GUITexture button of 100 by 100 pixels around a point of the screen.</summary>
    protected static T AddButton<T>(float x, float y) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
        go.transform.localScale = Vector3.zero;
        go.transform.position = new Vector3(x / Screen.width, y / Screen.height, 0);
        return go.AddComponent<T>();
    }

    /// <summary>Runs the Initializer, which installs the bundled content on first launch.</summary>
    protected static void Install()
    {
        Add<Initializer>();
        EngineHost.Frame();
    }

    /// <summary>The GameManager with its SoundManager prefab, as the scenes hold it.</summary>
    protected static GameManager AddGameManager()
    {
        GameObject sound = EngineHost.Asset(() =>
        {
            GameObject go = new GameObject("SoundManager");
            go.tag = "SoundManager";
            SoundManager sound = go.AddComponent<SoundManager>();
            sound.AudioMainMusic = new AudioClip();
            sound.InGameMusic = new AudioClip();
            go.AddComponent<AudioSource>().clip = sound.AudioMainMusic;
            return go;
        });
        GameManager gameManager = null;
        EngineHost.Build(() =>
        {
            gameManager = Add<GameManager>();
            gameManager.SoundManager = sound.transform;
        });
        return gameManager;
    }

    /// <summary>
    /// Installed content and the game scene: GameManager, GamePuzzle, the timers, the counter, the
    /// zoom camera and the level summary, as the start builds them.
    /// </summary>
    protected static GamePuzzle AddGameScene()
    {
        Install();
        EngineHost.Prefabs["Prefabs/Effects/Explosion/Explosion"] = EngineHost.Asset(() => new GameObject("Explosion"));
        AddGameManager();
        GamePuzzle puzzle = null;
        EngineHost.Build(() =>
        {
            puzzle = Add<GamePuzzle>();
            Add<Light>();
            Add<UILabel>("LogLabel");
            Add<UILabel>("ICTimer").gameObject.AddComponent<ICTimer>();
            Add<GUIText>("Timer").gameObject.AddComponent<Timer>();
            Add<UILabel>("PiecesCounter").gameObject.AddComponent<PiecesCounter>();
            Add<Camera>("ZoomCamera").gameObject.AddComponent<CameraZoom>();
            ICLevelSummary summary = Add<ICLevelSummary>();
            summary.LevelPreviewImg = AddChild<UITexture>(summary, "Preview");
            summary.LevelName = AddChild<UILabel>(summary, "Name");
            summary.LevelDiff = AddChild<UILabel>(summary, "Difficulty");
            summary.LevelTime = AddChild<UILabel>(summary, "Time");
            summary.UserExp = AddChild<UILabel>(summary, "Experience");
        });
        EngineHost.Frame();
        return puzzle;
    }

    /// <summary>A level tile as the LevelItemTemplate prefab holds it.</summary>
    protected static ICLevelItem NewLevelItem(string name)
    {
        ICLevelItem item = Add<ICLevelItem>(name);
        AddChild<UILabel>(item, "01_LevelName");
        AddChild<UILabel>(item, "02_LevelStatus");
        AddChild<UITexture>(item, "03_LevelePreview");
        AddChild<UILabel>(item, "05_LevelInfo");
        return item;
    }

    /// <summary>The tile of a level of the template.</summary>
    protected static ICLevelItem AddLevelItem(string levelId)
    {
        ICLevelItem item = null;
        EngineHost.Build(() => item = NewLevelItem("Level " + levelId));
        item.InitElementWithLevelInfo(new LevelManager().GetLevelById(levelId));
        return item;
    }

    /// <summary>Time attack, easy, level 001 started from its tile.</summary>
    protected static GamePuzzle StartLevel()
    {
        GamePuzzle puzzle = AddGameScene();
        GameState.ActualGameMode = GameModes.Game_TimeAttack;
        AddLevelItem("001").SendMessage("OnClick");
        EngineHost.Frame();
        return puzzle;
    }

    protected static List<GameObject> Pieces(GamePuzzle puzzle)
    {
        List<GameObject> pieces = new List<GameObject>();
        for (int i = 0; i < puzzle.transform.childCount; i++) pieces.Add(puzzle.transform.GetChild(i).gameObject);
        return pieces;
    }

    /// <summary>A piece is named by its home: "Piece x,y".</summary>
    protected static Vector2 Home(GameObject piece)
    {
        string[] xy = piece.name.Substring("Piece ".Length).Split(',');
        return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
    }

    protected static void DragTo(GameObject piece, Vector2 target)
    {
        Vector3 from = piece.transform.position;
        EngineHost.Drag(from.x, from.y, target.x, target.y);
    }

    /// <summary>The last laid piece lies on top, so pieces are taken from the last.</summary>
    protected static void PlaceAll(GamePuzzle puzzle)
    {
        List<GameObject> pieces = Pieces(puzzle);
        for (int i = pieces.Count - 1; i >= 0; i--) DragTo(pieces[i], Home(pieces[i]));
    }

    protected static string Text(string objectName)
    {
        return GameObject.Find(objectName).GetComponent<UILabel>().text;
    }

    /// <summary>Taps the middle of what GUI or GUILayout drew with that text in the last frame.</summary>
    protected static void TapGui(string text)
    {
        Rect r = EngineHost.GuiItems.First(item => item.Key == text).Value;
        EngineHost.Tap(r.x + r.width / 2, Screen.height - (r.y + r.height / 2));
    }

    protected static void Press(ActionButtons action)
    {
        Messenger<ActionButtons>.Invoke(RegisteredEvents.GUI_button_pressed.ToString(), action);
    }

    protected static List<string> GuiTexts()
    {
        return EngineHost.GuiItems.Select(item => item.Key).ToList();
    }

    protected void AssertFile(string relativePath)
    {
        Assert.True(File.Exists(Path.Combine(Documents, relativePath)), relativePath);
    }
}
