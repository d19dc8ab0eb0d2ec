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

    /// <summary>The GameManager with its SoundManager prefab, as the start's scenes hold it.</summary>
    protected static void AddGameManager()
    {
        Program.RegisterPrefabs();
        EngineHost.Build(Program.AddGameManager);
    }

    /// <summary>The start's title scene, then its main menu: the content is installed.</summary>
    protected static void StartGame()
    {
        Program.StartGame();
    }

    /// <summary>A line typed into the start.</summary>
    protected static void Run(string line)
    {
        Program.Run(line);
    }

    /// <summary>From the main menu through a mode ("Play" or "Training") and Easy to the level tiles.</summary>
    protected static void ToLevelSelection(string mode)
    {
        StartGame();
        Run("click " + mode);
        Run("click Easy");
    }

    /// <summary>Level 001 at easy, started from its tile.</summary>
    protected static GamePuzzle StartLevel(string mode = "Play")
    {
        ToLevelSelection(mode);
        Run("click Level 1(Clone)");
        return UnityEngine.Object.FindObjectOfType(typeof(GamePuzzle)) as GamePuzzle;
    }

    /// <summary>The older GUIText timer, which the start does not place, put in the Game scene.</summary>
    protected static GUIText AddOlderTimer()
    {
        GUIText timer = Add<GUIText>("OlderTimer");
        timer.gameObject.AddComponent<Timer>();
        return timer;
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

    /// <summary>The start's drag line, from the piece to the target.</summary>
    protected static void DragTo(GameObject piece, Vector2 target)
    {
        Vector3 from = piece.transform.position;
        Run(FormattableString.Invariant($"drag {from.x} {from.y} {target.x} {target.y}"));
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

    /// <summary>NGUI menus are hidden by moving them off screen.</summary>
    protected static bool Shown(string objectName)
    {
        return GameObject.Find(objectName).transform.position.x > -1000;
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
