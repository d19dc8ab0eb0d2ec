/*
 * Acts as the central controller that reacts to messages from the rest of the game. In Awake it
 * loads or creates the saved player and builds the GUI and level managers. It registers its
 * handlers while enabled and removes them when disabled. Button presses arrive as
 * GUI_button_pressed and are routed by OnButtonPressed, which moves the static GameState between
 * statuses and fires further messages, such as game_resume or level_reset, that other handlers
 * consume. Pause and game over dim the scene's lights, resume restores them, and completed levels
 * award experience before the player is saved.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{
    public LevelManager GameLevelManager = new LevelManager();
    /// <summary>
    /// Replaced in Awake by a manager built from the two skins below, so the menu skin is set only
    /// from Awake on.
    /// </summary>
    public GUIManager GameGUIManager = new GUIManager();
    public GUISkin BaseGUISkin;
    public GUISkin SmallGUISkin;

    public Transform SoundManager;

	public Camera zoomCamera;

    public float TimeScaleNormal = 1f;
    public float TimeScaleHalf = 0.5f;
    public float TimeScaleInPause = 0.00000001f;

    private float LightIntensityInGame = 1f;
    /// <summary>
    /// Very small but non-zero, so pausing dims the lights to near black rather than switching them
    /// off.
    /// </summary>
    private float LightIntensityInPause= 0.000001f;

    /// <summary>
    /// Upper bound on player experience, applied in addPlayerExperience after each award.
    /// </summary>
    public float MaxExpPoints = 100000000000;

    /// <summary>
    /// Multiplier for Standard mode and for repeat Time Attack completions; see
    /// addPlayerExperience.
    /// </summary>
    public float DifficultyCoefficientForFreePlay = 0.08f;
    public float DifficultyCoefficientForTimeAttack = 1f;   

    private void LightSetIntensity(float intensity)
    {
        // Sets every Light the scene search returns at call time; lights created afterwards keep
        // their own intensity.
        var lights = FindSceneObjectsOfType(typeof(Light));
        foreach (Light l in lights)
        {
            l.intensity = intensity;
        }
    }

    private void LoadManagers()
    {
		GameGUIManager = new GUIManager (BaseGUISkin, SmallGUISkin);
        GameLevelManager = new LevelManager();
    }

    private void LoadPlayerSettings()
    {
        if (DataManager.FileSavedExist(DataType.player_setting_saved))
        {        
            // A saved file takes priority over the template.
            GameState.ActualPlayer = (Player)DataManager.LoadResourceSaved(DataType.player_setting_saved, typeof(Player));
        }
        else
        {
            // On first run the template is loaded as the type of the Player that GameState's
            // static constructor created. It is then written out, so later runs take the saved
            // branch.
            GameState.ActualPlayer = (Player)DataManager.LoadResourceTemplate(DataType.player_setting_template, GameState.ActualPlayer.GetType());
            DataManager.serializeObjectToFile(GameState.ActualPlayer, DataType.player_setting_saved);
        }        
    }

    void Awake()
    {
        // Player loading comes before manager creation, and both run in Awake, so other objects'
        // Start methods see a loaded player and the chosen skin.
        LoadPlayerSettings();
        LoadManagers();
        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    
    // Use this for initialization
    void Start()
    {
        // Constructing a LevelPuzzle runs LevelBase's constructor, which broadcasts
        // level_pre_charge; the object itself is not kept.
        LevelPuzzle levelPuzzle = new LevelPuzzle();
        // A sound manager is created only when the scene has no object tagged SoundManager, so
        // reloading a scene does not add another.
        if (!GameObject.FindWithTag("SoundManager"))
            Instantiate(this.SoundManager, transform.position, transform.rotation);
        
		try
		{
			// If no object is named ZoomCamera, reading .camera throws, and the catch leaves
			// zoomCamera as it was.
			zoomCamera = GameObject.Find("ZoomCamera").camera;
			if(zoomCamera != null)
			{
				zoomCamera.gameObject.active = true;
			}
		}
		catch(Exception ex)
		{		
		}
    }

    /// <summary>
    /// Handles game_start_menu: it sets the main menu mode and, through level_charge, asks
    /// OnLoadLevel to load the MainMenu scene.
    /// </summary>
    void OnMainMenuCharged()
    {
        Debug.Log("OnMainMenuCharged on Game Manager");
        GameState.ActualGameMode = GameModes.Main_Menu;
        Messenger<string>.Invoke(RegisteredEvents.level_charge.ToString(), "MainMenu");
    }

    void OnPlayStandardStart()
    {
        Debug.Log("Start GameModes.Game_Standard on Game Manager");
        // Scope and mode are set before ChangeStatus, because ChangeStatus broadcasts
        // change_gamestatus and its listeners should already see the new mode.
        GameState.ChangeScopeStatus(GameStates.Difficulty_selection);
        GameState.ActualGameMode = GameModes.Game_Standard;
        GameState.ChangeStatus(GameStates.Difficulty_selection);
        Application.LoadLevel("Game");
    }

    void OnPlayTimeAttackStart()
    {
        Debug.Log("Start GameModes.Game_TimeAttack on Game Manager");
        // Same order as OnPlayStandardStart; only the mode differs.
        GameState.ChangeScopeStatus(GameStates.Difficulty_selection);
        GameState.ActualGameMode = GameModes.Game_TimeAttack;
        GameState.ChangeStatus(GameStates.Difficulty_selection);
        Application.LoadLevel("Game");
    }

    void OnLoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }

    void OnPaused()
    {
        Debug.Log("Paused in GameManager");
        LightSetIntensity(LightIntensityInPause);
    }

    /// <summary>
    /// Restores the lights and, unless difficulty is being chosen, sets the status back to Playng.
    /// </summary>
    void OnResume()
    {
        Debug.Log("Resumed in GameManager");
        LightSetIntensity(LightIntensityInGame);
        if (GameState.ActualGameStatus != GameStates.Difficulty_selection)
        {
            GameState.ChangeStatus(GameStates.Playng);
            Debug.LogWarning("CHECK!!!");
        }
    }

    /// <summary>
    /// When the time limit is reached, the status starts game over, the scope marks the end of game
    /// over, and the scene is dimmed as in pause.
    /// </summary>
    void OnGameLimitOver()
    {       
        Debug.Log("Superato il limite di tempo");
        GameState.ChangeStatus(GameStates.GameOver_Start);
        GameState.ChangeScopeStatus(GameStates.GameOver_End);
        LightSetIntensity(LightIntensityInPause);
    }   

    /// <summary>
    /// Moving to the next level is done by resetting the level through level_reset.
    /// </summary>
    void OnGoToNextLevel()
    {
        Debug.LogWarning("Scatenato evento OnGoToNextLevel, invoco level_reset.");
        Messenger.Invoke(RegisteredEvents.level_reset.ToString());
    }

    /// <summary>
    /// Handles level_completed and ignores piecesPlaced. Experience is added before Save, so the
    /// saved file holds the new total.
    /// </summary>
    void On_level_completed_InGameManager(GameLevel gameLevel, int piecesPlaced)
    {
        addPlayerExperience(gameLevel);
        GameState.ActualPlayer.Save();
    }   
 
    /// <summary>
    /// The award is gameLevel.Weight times a mode coefficient. With the defaults and a Weight of
    /// 500, Standard gives 500 * 0.08 = 40. Time Attack gives 500 * 1 = 500 the first time a level
    /// id is completed and 40 on repeats. Every other mode gives 0. The total is then capped at
    /// MaxExpPoints.
    /// </summary>
    void addPlayerExperience(GameLevel gameLevel)
    {
        float difficultyCoeff = 0f;
        float expToBeAward = 0f;
             
        switch(GameState.ActualGameMode)
        {
            case(GameModes.Undefinded):         break;
            case(GameModes.Main_Menu):          break;
            case(GameModes.Game_Standard):
                difficultyCoeff = DifficultyCoefficientForFreePlay;
                break;
            case(GameModes.Game_TimeAttack):
            // This call also records the level as completed, so it must run once per completion;
            // only Time Attack records completions here.
            if (addFirstLevelCompleted(gameLevel))
            {
                difficultyCoeff = DifficultyCoefficientForTimeAttack * 1;
            }
            else
            {
                difficultyCoeff = DifficultyCoefficientForFreePlay * 1;
            }
            
            break;
            case(GameModes.Credits):        break;
            case(GameModes.HiScore):        break;         
        }
     
        expToBeAward = gameLevel.Weight * difficultyCoeff;
        GameState.ActualPlayer.AddExperience(expToBeAward);

        // The cap is applied after adding, so the stored experience never stays above
        // MaxExpPoints.
        if (GameState.ActualPlayer.Experience > MaxExpPoints)
        {
            GameState.ActualPlayer.Experience = MaxExpPoints;
        }
    }

    /// <summary>
    /// Returns true and records the id when the level was not completed before; a level already in
    /// the list returns false and is not added again.
    /// </summary>
    bool addFirstLevelCompleted(GameLevel gameLevel)
    {
        if (!GameState.ActualPlayer.CompletedLevelsId.Contains(gameLevel.Id))
        {
            GameState.ActualPlayer.AddLevelCompleted(gameLevel);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Routes every GUI_button_pressed message. Most cases set ScopeGameStatus as the status to
    /// come back to and ActualGameStatus as the current one, then broadcast a message handled
    /// elsewhere. Unknown buttons do nothing.
    /// </summary>
    void OnButtonPressed(ActionButtons actionButtons)
    {
        switch (actionButtons)
        {
            case (ActionButtons.pause_pause):
                ActionForButtonPressed_Pause();
                break;
            case (ActionButtons.pause_resume):
                Messenger.Invoke((RegisteredEvents.game_resume.ToString()));
                break;
            case (ActionButtons.pause_restart):
                // Setting the scope to Playng first makes ResetActualLevel take its Playng case,
                // so a restart always broadcasts level_reset.
                GameState.ChangeScopeStatus(GameStates.Playng);
                ResetActualLevel();
                break;
            case (ActionButtons.pause_next_level):
                Debug.Log("Scelto next level -> chiamo evento game_goto_next_level e GameState.ScopeGameStatus = " + GameState.ScopeGameStatus);
                // The scope is set and the lights restored before game_goto_next_level, whose
                // handler here broadcasts level_reset; the status moves to level selection only
                // after that.
                GameState.ChangeScopeStatus(GameStates.GoTo_Next_Level);
                LightSetIntensity(LightIntensityInGame);
                Messenger.Invoke(RegisteredEvents.game_goto_next_level.ToString());
                GameState.ChangeStatus(GameStates.Level_selection);
                break;
            case (ActionButtons.pause_back_to_mainmenu):
                GameState.ChangeScopeStatus(GameStates.Main_Menu_Selection);
                GameState.ChangeStatus(GameStates.Main_Menu_Selection);
                Messenger.Invoke((RegisteredEvents.game_start_menu.ToString()));
                break;
            case (ActionButtons.mainmenu_play_standard):
                GameState.ChangeScopeStatus(GameStates.Difficulty_selection);
                GameState.ChangeStatus(GameStates.Main_Menu_Selected);
                Messenger.Invoke((RegisteredEvents.game_start_type_standard.ToString()));
                break;
            case (ActionButtons.mainmenu_play_timeattack):
                GameState.ChangeScopeStatus(GameStates.Difficulty_selection);
                GameState.ChangeStatus(GameStates.Main_Menu_Selected);
                Messenger.Invoke((RegisteredEvents.game_start_type_timeattack.ToString()));
                break;
            case (ActionButtons.difficulty_easy):
                GameState.ChangeScopeStatus(GameStates.Level_selection);
                GameState.ChangeStatus(GameStates.Level_selection);
                // Difficulty ids are easy 1, medium 2 and hard 3, and level selection follows for
                // all three.
                GameState.ActualDiffucultyLevelId = 1;
                break;
            case (ActionButtons.difficulty_medium):
                GameState.ChangeScopeStatus(GameStates.Level_selection);
                GameState.ChangeStatus(GameStates.Level_selection);
                GameState.ActualDiffucultyLevelId = 2;
                break;
            case (ActionButtons.difficulty_hard):
                GameState.ChangeScopeStatus(GameStates.Level_selection);
                GameState.ChangeStatus(GameStates.Level_selection);
                GameState.ActualDiffucultyLevelId = 3;
                break;
            case (ActionButtons.level):
                // Returns to the status held in ScopeGameStatus, then hands GameState.ActualLevel
                // to the scene's GamePuzzle before game_start_level; a GamePuzzle must exist in
                // the scene.
                GameState.ChangeStatus(GameState.ScopeGameStatus);
                GamePuzzle gamePuzzle = FindObjectOfType(typeof(GamePuzzle)) as GamePuzzle;
                gamePuzzle.SetCustomLevel(GameState.ActualLevel);
                Messenger.Invoke((RegisteredEvents.game_start_level.ToString()));
                break;
            case (ActionButtons.game_quit):
                Application.Quit();
                break;
            case (ActionButtons.popup_close):
                Messenger.Invoke((RegisteredEvents.close_popup.ToString()));
                break;
            case (ActionButtons.download):
                Application.LoadLevel("Update");
                GameState.ChangeStatus(GameStates.Update_level);
                break;
            case (ActionButtons.download_start):
                Debug.Log("0");
                Messenger.Invoke((RegisteredEvents.donwload_package_start.ToString()));
                break;
            case (ActionButtons.sound_switch):
                Messenger.Invoke(RegisteredEvents.sound_switch.ToString());
                break;
            case (ActionButtons.select_levelgroup_change):
                Messenger<string>.Invoke(RegisteredEvents.level_select_change_group.ToString(), String.Empty);
                break;
            case (ActionButtons.social_link_fb):
                Application.OpenURL("http://www.facebook.com/Velvarexion");
                break;
            case (ActionButtons.social_link_tw):
                 Application.OpenURL("http://www.twitter.com/VelvaRex");
                break;
            case (ActionButtons.social_link_gplus):
                Application.OpenURL("http://plus.google.com/u/0/b/000000000000000000000/000000000000000000000/posts");
                break;
            default:            
                break;      
        }
    }

    /// <summary>
    /// Renders the main camera once, on a Force_Refresh message.
    /// </summary>
    void ForceRefresh()
    {        
        Debug.Log("Refresh");        
        Camera.mainCamera.Render();
    }

    /// <summary>
    /// The pause button acts by current status. Playing pauses and paused resumes. Difficulty
    /// selection returns to the main menu, and level selection goes back to difficulty selection.
    /// An info popup restores the scope status. Other statuses ignore the button.
    /// </summary>
    private void ActionForButtonPressed_Pause()
    {
        switch (GameState.ActualGameStatus)
        {
            case (GameStates.Playng):
                Messenger.Invoke(RegisteredEvents.game_paused.ToString());
                break;
            case (GameStates.Pause_Start):
            case (GameStates.Pause_Paused):
                Messenger.Invoke(RegisteredEvents.game_resume.ToString());
                break;
            case (GameStates.Difficulty_selection):
            case (GameStates.Difficulty_selected):
                Messenger.Invoke((RegisteredEvents.game_start_menu.ToString()));
                break;
            case (GameStates.Level_selection):
            case (GameStates.Level_selected):
                GameState.ChangeStatus(GameStates.Difficulty_selection);
                break;
            case (GameStates.Level_completed_start):
            case (GameStates.Level_completed_end):
                break;
            case (GameStates.GameOver_Start):
            case (GameStates.GameOver_End):
                break;
            case (GameStates.GoTo_Next_Level):
            case (GameStates.Main_Menu_Selection):
                break;
            case (GameStates.Pop_Up_Info):
                GameState.ChangeStatus(GameState.ScopeGameStatus);
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Acts only when the scope status is Playng, by broadcasting level_reset; every other status
    /// does nothing.
    /// </summary>
    private void ResetActualLevel()
    {
        switch (GameState.ScopeGameStatus)
        {
            case (GameStates.Game_Start):
                break;
            case (GameStates.Load_Start):
                break;
            case (GameStates.Load_Loaded):
                break;
            case (GameStates.Playng):
                Debug.LogWarning("E' stato premuto il pulsante di reset.");
                Messenger.Invoke(RegisteredEvents.level_reset.ToString());                   
                break;
            case (GameStates.Pause_Start):
                break;
            case (GameStates.Pause_Paused):
                break;
            case (GameStates.Resume_Start):
                break;
            case (GameStates.Resume_Resumed):
                break;
            case (GameStates.Difficulty_selection):
                break;
            case (GameStates.Difficulty_selected):
                break;
            case (GameStates.Level_selection):
                break;
            case (GameStates.Level_selected):
                break;
            case (GameStates.GameOver_Start):
                break;
            case (GameStates.GameOver_End):
                break;
            case (GameStates.Main_Menu_Selection):
                break;
            case (GameStates.Main_Menu_Selected):
                break;
            case (GameStates.Game_Mode_Selection):
                break;
            case (GameStates.Game_Mode_Selected):
                break;
            default:
                break;
        }
    }

    void NextStep()
    {

    }

    /// <summary>
    /// Listeners exist only while this component is enabled; OnDisable removes the same set that
    /// AddListeners adds, so a disabled manager receives no messages.
    /// </summary>
    void OnEnable()
    {
        AddListeners();
    }

    void OnDisable()
    {
        Messenger.RemoveListener(RegisteredEvents.game_start_menu.ToString(), OnMainMenuCharged);
        Messenger<string>.RemoveListener(RegisteredEvents.level_charge.ToString(), OnLoadLevel);
        Messenger.RemoveListener(RegisteredEvents.game_start_type_standard.ToString(), OnPlayStandardStart); 
        Messenger.RemoveListener(RegisteredEvents.game_start_type_timeattack.ToString(), OnPlayTimeAttackStart);
        Messenger<ActionButtons>.RemoveListener(RegisteredEvents.GUI_button_pressed.ToString(), OnButtonPressed);
        Messenger.RemoveListener(RegisteredEvents.game_paused.ToString(), OnPaused);
        Messenger.RemoveListener(RegisteredEvents.game_resume.ToString(), OnResume);
        Messenger.RemoveListener(RegisteredEvents.game_limitover.ToString(), OnGameLimitOver);
        Messenger.RemoveListener(RegisteredEvents.game_goto_next_level.ToString(), OnGoToNextLevel);
        Messenger<GameLevel, int>.RemoveListener(RegisteredEvents.level_completed.ToString(), On_level_completed_InGameManager);
        Messenger.RemoveListener("Force_Refresh", ForceRefresh);
    }

    void AddListeners()
    {
        Messenger.AddListener(RegisteredEvents.game_start_menu.ToString(), OnMainMenuCharged);
        Messenger<string>.AddListener(RegisteredEvents.level_charge.ToString(), OnLoadLevel);
        Messenger.AddListener(RegisteredEvents.game_start_type_standard.ToString(), OnPlayStandardStart);
        Messenger.AddListener(RegisteredEvents.game_start_type_timeattack.ToString(), OnPlayTimeAttackStart);
        Messenger<ActionButtons>.AddListener(RegisteredEvents.GUI_button_pressed.ToString(), OnButtonPressed);
        Messenger.AddListener(RegisteredEvents.game_paused.ToString(), OnPaused);
        Messenger.AddListener(RegisteredEvents.game_resume.ToString(), OnResume);
        Messenger.AddListener(RegisteredEvents.game_limitover.ToString(), OnGameLimitOver);
        Messenger.AddListener(RegisteredEvents.game_goto_next_level.ToString(), OnGoToNextLevel);
        Messenger<GameLevel, int>.AddListener(RegisteredEvents.level_completed.ToString(), On_level_completed_InGameManager);
        Messenger.AddListener("Force_Refresh", ForceRefresh);
    }
}
