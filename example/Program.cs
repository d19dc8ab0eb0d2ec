// The start: a console program that does the engine's part for the game's scripts. It builds each
// scene's objects with the game's components, registers the prefabs the scripts load, runs frames,
// changes scene when a script asks, and reads typed input (click NAME, tap X Y, drag X1 Y1 X2 Y2,
// key K, wait SECONDS, quit). After each line it prints what is on screen and what is heard.
// Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Prime31;
using UnityEngine;

static class Program
{
    /// <summary>
    /// The sound manager asset built once in RegisterPrefabs. Every AddGameManager call hands its
    /// transform to a new GameManager, so RegisterPrefabs must run before any scene that calls
    /// AddGameManager is built.
    /// </summary>
    static GameObject soundManager;
    /// <summary>
    /// urlsShown and postsShown count the entries of EngineHost.OpenedUrls and SocialPost.Sent that
    /// have already been printed. They only grow, so show prints each URL and post once.
    /// </summary>
    static int urlsShown;
    static int postsShown;

    static void Main(string[] args)
    {
        // Walks up the parent folders from the build output until it reaches the one holding
        // Game.csproj, so Assets and the documents folder resolve inside the repository wherever
        // the program was built.
        string repository = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repository, "Game.csproj"))) repository = Path.GetDirectoryName(repository);
        Application.dataPath = Path.Combine(repository, "Assets");
        // Saved data lives under example/documents. The folder is created up front so the game's
        // first reads and writes find it.
        Application.persistentDataPath = Path.Combine(repository, "example", "documents");
        Directory.CreateDirectory(Application.persistentDataPath);
        // A fixed 1024 by 768 screen: the puzzle board layout, the scatter area and the GUI tap
        // points printed by show are all worked out from these two values.
        Screen.width = 1024;
        Screen.height = 768;
        // An optional first argument is a base address for the update files. Trailing slashes are
        // trimmed, so "base/" and "base" both give "base/updateVersion" and "base/endpoint.ep".
        if (args.Length > 0)
        {
            GameSettingsManager.GameDataVersion_RemotePath = args[0].TrimEnd('/') + "/updateVersion";
            GameSettingsManager.EntryPoint_RemotePath = args[0].TrimEnd('/') + "/endpoint.ep";
        }

        StartGame();
        // Prints the state once before any input, so the transcript starts with the main menu.
        show();

        string line;
        // The loop ends when a script asks to quit, when input runs out, or on a "quit" line.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Echoes each command so every block of output follows the line that caused it.
            Console.WriteLine("> " + line);
            if (line.Trim() == string.Empty) continue;
            if (line.Trim() == "quit") break;
            try
            {
                // Bad input ends up in the catch below: an unknown command or unparsable number
                // gives a FormatException, missing words an IndexOutOfRangeException. An unknown
                // key or a click on nothing gives an ArgumentException, whose own message is
                // printed. In each of these cases show is skipped, since no frame ran.
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine(e is ArgumentException ? e.Message : "usage: click NAME | tap X Y | drag X1 Y1 X2 Y2 | key K | wait SECONDS | quit");
                continue;
            }
            show();
        }
    }

    /// <summary>The title scene, then the main menu once the title's animation has ended.</summary>
    internal static void StartGame()
    {
        // Prefabs come first, because the scene builders and the scripts they start load them.
        RegisterPrefabs();
        // Scene names are mapped to builders. LoadScene and a script's change of scene look a name
        // up here.
        EngineHost.Scenes["title"] = buildTitle;
        EngineHost.Scenes["MainMenu"] = buildMainMenu;
        EngineHost.Scenes["Game"] = buildGame;
        EngineHost.Scenes["Update"] = buildUpdate;
        EngineHost.LoadScene("title");
        // One frame lets the title's components start before the message reaches them.
        EngineHost.Frame();
        // The title's animation ends with this event.
        GameObject.Find("title").SendMessage("GoToMainMenu", "title animation");
        // Half a second of frames lets the change to the main menu asked for by GoToMainMenu take
        // place before the first state is printed.
        EngineHost.Frames(0.5f);
    }

    /// <summary>One typed command, then one more frame, so what the last one changed is on screen.</summary>
    internal static void Run(string line)
    {
        // Empty lines never reach here because Main skips them, so words[0] always exists. rest is
        // everything after the command word, which lets names with spaces such as "Next World" or
        // "Facebook Page" be clicked.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "click":
                // Objects made from a prefab are named with a "(Clone)" suffix, so "click
                // LevelItemTemplate" also finds "LevelItemTemplate(Clone)".
                GameObject target = onScreen(rest) ?? onScreen(rest + "(Clone)");
                if (target == null) throw new ArgumentException("nothing named " + rest + " is on screen");
                // Both messages are sent, so NGUI buttons and objects with mouse handlers react
                // alike. A tenth of a second of frames follows, to let fades and scene changes
                // start.
                target.SendMessage("OnClick");
                target.SendMessage("OnMouseDown");
                EngineHost.Frames(0.1f);
                break;
            case "tap":
                // Coordinates are screen pixels with y counted from the bottom, parsed with the
                // invariant culture, so "tap 512 384" hits the centre and a decimal point always
                // works.
                EngineHost.Tap(number(words[1]), number(words[2]));
                break;
            case "drag":
                EngineHost.Drag(number(words[1]), number(words[2]), number(words[3]), number(words[4]));
                break;
            case "key":
                // Key names are matched without regard to case, so "key escape" works.
                EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "wait":
                EngineHost.Frames(number(words[1]));
                break;
            default:
                throw new FormatException();
        }
        // Every command ends with one frame, so the effects of the last step are on screen when
        // show runs.
        EngineHost.Frame();
    }

    /// <summary>An object of that name that is not moved off screen.</summary>
    static GameObject onScreen(string name)
    {
        // Objects moved left of x = -1000 count as hidden. The Modal and LogLabel are parked at
        // -5000, and their children follow them.
        foreach (Transform t in UnityEngine.Object.FindSceneObjectsOfType(typeof(Transform)))
            if (t.name == name && t.position.x > -1000) return t.gameObject;
        return null;
    }

    static float number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The scene and state; labels of menus not moved off screen; GUI texts; what GUI drew, with
    /// the point to tap; the pieces not yet in place; windows faded in; the music and the sounds
    /// played since the last line; URLs opened, posts sent, a quit.
    /// </summary>
    static void show()
    {
        // The scene name and game status head each block of output.
        Console.WriteLine("== scene " + Application.loadedLevelName + " (" + GameState.ActualGameStatus + ")");
        // Labels with empty text are skipped. Each label is printed with its full path, for
        // example "GUI/MainMenuPanel/Play".
        foreach (UILabel label in UnityEngine.Object.FindSceneObjectsOfType(typeof(UILabel)))
            if (label.transform.position.x > -1000 && label.text != string.Empty)
                Console.WriteLine("  label " + path(label.transform) + ": " + oneLine(label.text));
        foreach (GUIText text in UnityEngine.Object.FindSceneObjectsOfType(typeof(GUIText)))
            if (text.enabled && text.text != string.Empty)
                Console.WriteLine("  text " + text.name + ": " + oneLine(text.text));
        // GUI rectangles count y from the top, while taps count it from the bottom. A rect at x
        // 100, y 50, width 200, height 40 on the 768 screen gives "tap 200 698": 100 + 100 across
        // and 768 - 50 - 20 up.
        foreach (KeyValuePair<string, Rect> item in EngineHost.GuiItems)
            if (!string.IsNullOrEmpty(item.Key))
                Console.WriteLine("  gui \"" + oneLine(item.Key) + "\" tap " + (int)(item.Value.x + item.Value.width / 2) + " " + (int)(Screen.height - item.Value.y - item.Value.height / 2));

        GamePuzzle puzzle = UnityEngine.Object.FindObjectOfType(typeof(GamePuzzle)) as GamePuzzle;
        if (puzzle != null && puzzle.transform.childCount > 0)
        {
            List<string> loose = new List<string>();
            for (int i = 0; i < puzzle.transform.childCount; i++)
            {
                // Each piece is named by its home, so a piece counts as in place when its
                // position, truncated to whole pixels, gives back its own name, for example "Piece
                // 312,234" lying at 312,234.
                Transform piece = puzzle.transform.GetChild(i);
                string at = (int)piece.position.x + "," + (int)piece.position.y;
                // The UV rect tells which part of the picture a loose piece shows, in fractions
                // from 0.00 to 1.00.
                Rect part = piece.GetComponent<UITexture>().uvRect;
                if (piece.name != "Piece " + at)
                    loose.Add("  " + piece.name + " at " + at.Replace(',', ' ') + ", picture part " + point(part.x, part.y) + " to " + point(part.x + part.width, part.y + part.height));
            }
            Console.WriteLine("  pieces " + puzzle.transform.childCount + ", in place " + (puzzle.transform.childCount - loose.Count));
            loose.ForEach(Console.WriteLine);
        }

        // Only windows whose widget alpha is above zero are listed, so fully faded windows drop
        // out.
        foreach (TweenAlpha fade in UnityEngine.Object.FindSceneObjectsOfType(typeof(TweenAlpha)))
            if (fade.GetComponentInChildren<UIWidget>().alpha > 0)
                Console.WriteLine("  window " + fade.name + ", alpha " + fade.GetComponentInChildren<UIWidget>().alpha.ToString("0.00", CultureInfo.InvariantCulture));
        // The music object is found by the tag set in RegisterPrefabs.
        GameObject music = GameObject.FindWithTag("SoundManager");
        if (music)
            Console.WriteLine("  music " + music.audio.clip.name + ", volume " + music.audio.volume.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (AudioSource source in UnityEngine.Object.FindSceneObjectsOfType(typeof(AudioSource)))
        {
            // One-shot sounds are cleared after they are printed, so each sound is reported on the
            // line that played it.
            source.oneShotsPlayed.ForEach(clip => Console.WriteLine("  sound " + clip.name));
            source.oneShotsPlayed.Clear();
        }

        // Only entries added since the last call are printed.
        for (; urlsShown < EngineHost.OpenedUrls.Count; urlsShown++)
            Console.WriteLine("  opened " + EngineHost.OpenedUrls[urlsShown]);
        for (; postsShown < SocialPost.Sent.Count; postsShown++)
            Console.WriteLine("  posted on " + SocialPost.Sent[postsShown].Network + " with a picture of " + SocialPost.Sent[postsShown].Image.Length + " bytes: " + oneLine(SocialPost.Sent[postsShown].Text));
        if (EngineHost.QuitRequested)
            Console.WriteLine("  quit");
    }

    static string point(float x, float y)
    {
        // Two decimals with the invariant culture, so 0.25 prints as "0.25" everywhere.
        return x.ToString("0.00", CultureInfo.InvariantCulture) + "," + y.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static string path(Transform t)
    {
        // Recurses up to the root, so the path reads from the root down to this object.
        return t.parent ? path(t.parent) + "/" + t.name : t.name;
    }

    static string oneLine(string text)
    {
        // Multi-line text is joined with " | " so each item stays on one output line.
        return text.Trim().Replace(Environment.NewLine, " | ");
    }

    static GameObject child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        // A zero local position puts the child at its parent's place. Children of the Modal
        // therefore sit at x -5000 too, and onScreen and show treat them as hidden.
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static UILabel label(GameObject parent, string name, string text)
    {
        UILabel label = child(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>An NGUI button: its label says its name, a click sends its action.</summary>
    static void button(GameObject parent, string name, ActionButtons action)
    {
        // The label's text is the button's name, so "click NAME" finds the button by the text it
        // shows.
        label(parent, name, name).gameObject.AddComponent<ICButton>().ClickAction = action;
    }

    static void popupButton(GameObject parent, string name, bool isContextual)
    {
        ICPopupActivator activator = label(parent, name, name).gameObject.AddComponent<ICPopupActivator>();
        // Both activators open the "about" popup. Only the in-game "Level Info" one is contextual.
        activator.PopUpName = "about";
        activator.isContextual = isContextual;
    }

    /// <summary>A GUITexture of 100 by 100 pixels centred on a point of the screen.</summary>
    static GameObject guiTexture(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        // With a zero scale, the pixel inset alone sets the size. The position is in screen
        // fractions, so (0.5, 0.5) is the centre.
        go.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
        go.transform.localScale = Vector3.zero;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    internal static void RegisterPrefabs()
    {
        // Built through EngineHost.Asset but not stored under a name in Prefabs. It is reached
        // only through this field.
        soundManager = EngineHost.Asset(() =>
        {
            GameObject go = new GameObject("SoundManager");
            // The tag lets show and the scripts find the music object with FindWithTag.
            go.tag = "SoundManager";
            AudioSource audio = go.AddComponent<AudioSource>();
            SoundManager sound = go.AddComponent<SoundManager>();
            sound.AudioMainMusic = new AudioClip { name = "menu music" };
            sound.InGameMusic = new AudioClip { name = "game music" };
            sound.PiecePlacedClip = new AudioClip { name = "piece placed" };
            // The audio source starts on the menu music.
            audio.clip = sound.AudioMainMusic;
            return go;
        });
        EngineHost.Prefabs["LevelSelector"] = EngineHost.Asset(() =>
        {
            GameObject root = new GameObject("LevelSelector");
            child(root, "LevelsElements").AddComponent<UITable>();
            child(root, "ElementCamera").AddComponent<Camera>();
            // The level selector writes the current world's name into this label.
            root.AddComponent<ICLevelSelector>().ActualGroupInfoLabel = label(root, "GroupLabel", string.Empty);
            button(root, "Next World", ActionButtons.select_levelgroup_change);
            return root;
        });
        EngineHost.Prefabs["LevelItemTemplate"] = EngineHost.Asset(() =>
        {
            GameObject item = new GameObject("LevelItemTemplate");
            item.AddComponent<ICLevelItem>();
            // The child names are kept as they stand, numbered prefixes included, since the level
            // items look their parts up by these names.
            label(item, "01_LevelName", string.Empty);
            label(item, "02_LevelStatus", string.Empty);
            child(item, "03_LevelePreview").AddComponent<UITexture>();
            label(item, "05_LevelInfo", string.Empty);
            return item;
        });
        // Missing art: the explosion is a blank object.
        EngineHost.Prefabs["Prefabs/Effects/Explosion/Explosion"] = EngineHost.Asset(() => new GameObject("Explosion"));
    }

    internal static void AddGameManager()
    {
        // Each scene that needs a GameManager builds its own, tied to the shared sound manager.
        new GameObject("GameManager").AddComponent<GameManager>().SoundManager = soundManager.transform;
    }

    /// <summary>The title, and the NGUI interface that stays across scenes.</summary>
    static void buildTitle()
    {
        GameObject titleImage = guiTexture("title", 0.5f, 0.5f);
        // The title component shows the centred title picture and sends GoToMainMenu when its
        // animation ends.
        titleImage.AddComponent<title>().Image = titleImage.guiTexture;

        GameObject root = new GameObject("GUI");
        root.AddComponent<UIRoot>();
        GameObject camera = child(root, "Camera");
        camera.AddComponent<Camera>();
        // The MainCamera tag makes this camera the one that Camera.main returns.
        camera.tag = "MainCamera";
        label(root, "Menu", "Jigsaw");

        GameObject mainMenu = child(root, "MainMenuPanel");
        button(mainMenu, "Play", ActionButtons.mainmenu_play_timeattack);
        button(mainMenu, "Training", ActionButtons.mainmenu_play_standard);
        button(mainMenu, "Sound", ActionButtons.sound_switch);
        button(mainMenu, "Facebook Page", ActionButtons.social_link_fb);
        button(mainMenu, "Twitter Page", ActionButtons.social_link_tw);
        button(mainMenu, "Exit", ActionButtons.game_quit);
        popupButton(mainMenu, "Info", false);

        GameObject difficulty = child(root, "MenuDifficulty");
        button(difficulty, "Easy", ActionButtons.difficulty_easy);
        button(difficulty, "Medium", ActionButtons.difficulty_medium);
        button(difficulty, "Hard", ActionButtons.difficulty_hard);

        GameObject inGame = child(root, "InGameGUI");
        label(inGame, "Timer", string.Empty).gameObject.AddComponent<ICTimer>();
        label(inGame, "Pieces", string.Empty).gameObject.AddComponent<ICInfoLevel>();
        label(inGame, "Experience", string.Empty).gameObject.AddComponent<ICExperienceCounter>();
        button(inGame, "Pause", ActionButtons.pause_pause);
        popupButton(inGame, "Level Info", true);

        GameObject pause = child(root, "MenuPause");
        button(pause, "Resume", ActionButtons.pause_resume);
        button(pause, "Restart", ActionButtons.pause_restart);
        button(pause, "Choose Level", ActionButtons.pause_next_level);
        button(pause, "Main Menu", ActionButtons.pause_back_to_mainmenu);

        GameObject gameOver = child(root, "MenuGameOver");
        label(gameOver, "Game Over", "Time is over");
        button(gameOver, "Other Level", ActionButtons.pause_next_level);
        button(gameOver, "Leave", ActionButtons.pause_back_to_mainmenu);

        GameObject nextLevel = child(root, "MenuNextLevel");
        ICLevelSummary summary = nextLevel.AddComponent<ICLevelSummary>();
        summary.LevelPreviewImg = child(nextLevel, "LevelPreview").AddComponent<UITexture>();
        summary.LevelName = label(nextLevel, "LevelName", string.Empty);
        summary.LevelDiff = label(nextLevel, "LevelDifficulty", string.Empty);
        summary.LevelTime = label(nextLevel, "LevelTime", string.Empty);
        summary.UserExp = label(nextLevel, "UserExp", string.Empty);
        button(nextLevel, "Next Level", ActionButtons.pause_next_level);
        button(nextLevel, "Home", ActionButtons.pause_back_to_mainmenu);
        button(nextLevel, "Facebook", ActionButtons.social_FB_post);
        button(nextLevel, "Twitter", ActionButtons.social_TW_post);

        child(root, "UpdateMenu");
        GameObject modal = child(root, "Modal");
        // The Modal starts at x -5000, so its text and buttons are hidden from show and from click
        // until something moves it.
        modal.transform.localPosition = new Vector3(-5000, 0, 0);
        label(modal, "ModalText", string.Empty);
        child(modal, "ModalImage").AddComponent<UITexture>();
        label(modal, "Link", "Open link").gameObject.AddComponent<ICButtonExtLink>();
        button(modal, "Close", ActionButtons.popup_close);
        // The log label is parked off screen the same way.
        label(root, "LogLabel", string.Empty).transform.localPosition = new Vector3(-5000, 0, 0);

        // The fading windows of the keys A and S (modal) and Q and W (loading), and the click sound.
        ICModalWindow window = child(root, "ModalWindow").AddComponent<ICModalWindow>();
        window.RootPanel = window.gameObject;
        window.Background = child(window.gameObject, "Background").AddComponent<UISprite>();
        child(root, "Loading").AddComponent<UIWidget>().gameObject.AddComponent<ICLoading>();
        GameObject click = child(root, "ClickSound");
        click.AddComponent<AudioSource>();
        click.AddComponent<EventSoundCode>().Sound = new AudioClip { name = "click" };
        // ICGUIManager is added last, after every panel, button and window it may look up already
        // exists.
        root.AddComponent<ICGUIManager>();
    }

    static void buildMainMenu()
    {
        // The main menu gets a GameManager, the Initializer and an update button near the bottom
        // right, at (0.9, 0.1), whose text tells of new levels.
        AddGameManager();
        new GameObject("Initializer").AddComponent<Initializer>();
        GameObject update = guiTexture("Update", 0.9f, 0.1f);
        update.AddComponent<GoToUpdate>();
        child(update, "UpdateText").AddComponent<GUIText>().text = "New levels available!";
        new GameObject("GameInfo").AddComponent<GUIText>().gameObject.AddComponent<GameInfoViewer>();
    }

    static void buildGame()
    {
        AddGameManager();
        // The game scene gets its GameManager, the puzzle, a zoom camera and a light.
        new GameObject("GamePuzzle").AddComponent<GamePuzzle>();
        new GameObject("ZoomCamera").AddComponent<Camera>().gameObject.AddComponent<CameraZoom>();
        new GameObject("Light").AddComponent<Light>();
        // Missing art: the win and lose pictures are blank.
        VisualMessageManager message = guiTexture("Message", 0.5f, 0.5f).AddComponent<VisualMessageManager>();
        message.Win = new Texture2D(2, 2) { name = "Win" };
        message.Lose = new Texture2D(2, 2) { name = "Lose" };
        // Also the winner particles and the experience counter.
        new GameObject("WinnerEmitter").AddComponent<ParticleEmitter>().gameObject.AddComponent<WinnerEmitter>();
        new GameObject("ExpCounter").AddComponent<GUIText>().gameObject.AddComponent<ExpCounter>();
    }

    static void buildUpdate()
    {
        AddGameManager();
        // The update scene wires the downloader's progress bar, percent and info labels, and its
        // Download button.
        ICDownloader downloader = new GameObject("Downloader").AddComponent<ICDownloader>();
        downloader.ProgressBar = child(downloader.gameObject, "ProgressBar").AddComponent<UISlider>();
        downloader.ProgressBarPercent = label(downloader.gameObject, "Percent", string.Empty);
        downloader.Info = label(downloader.gameObject, "Info", string.Empty);
        button(downloader.gameObject, "Download", ActionButtons.download_start);
        // Runs after the button exists, so the search by name finds the "Download" label created
        // just above.
        downloader.downloadButton = GameObject.Find("Download");
        // The way back to the menu sits near the bottom left, at (0.1, 0.1).
        GameObject back = guiTexture("Back", 0.1f, 0.1f);
        back.AddComponent<GUIText>().text = "Back to the menu";
        back.AddComponent<ReturnFromUpdate>();
    }
}
