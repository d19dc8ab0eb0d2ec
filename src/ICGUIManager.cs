/*
 * Keeps the GUI panels in step with the game state. On each change_gamestatus message it moves
 * every known panel aside, then brings back the ones that match GameState.ActualGameStatus. Start
 * looks the panels up by name and hides them all, and the object survives scene loads, so its
 * subscription lasts. The level selector works differently: it is instantiated from a Resources
 * prefab each time Level_selection is entered, parented under the object named "Camera", and
 * destroyed on the next state change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ICGUIManager : MonoBehaviour {

	public ICLoading LoadingElement;
	
	public GameObject Menu;
	public GameObject MenuPause;
	public GameObject MenuDifficulty;
    public GameObject MainMenuGui;
    public GameObject LevelSelector;
    private GameObject LevelSelectorParent;
    public GameObject InGameGUI;
	public GameObject MenuGameOver;
	public GameObject MenuNextLevel;
	
    public GameObject UpdateMenu;
	
	
    void Awake()
    {
        // DontDestroyOnLoad keeps this manager and the change_gamestatus listener added next alive
        // across scene loads; the listener is removed only in OnDestroy.
        DontDestroyOnLoad(this);
        AddListeners();
    }

	// Use this for initialization
    void Start()
    {
        // Start replaces the inspector references with GameObject.Find results. Each panel must
        // therefore be an active object with exactly this name when Start runs, because Find skips
        // inactive objects and the hide step below dereferences every panel.
        Menu = GameObject.Find("Menu");
        MenuPause = GameObject.Find("MenuPause");
        MenuDifficulty = GameObject.Find("MenuDifficulty");
        MainMenuGui = GameObject.Find("MainMenuPanel");
        InGameGUI = GameObject.Find("InGameGUI");
		MenuGameOver = GameObject.Find("MenuGameOver");
		MenuNextLevel = GameObject.Find("MenuNextLevel");
        UpdateMenu = GameObject.Find("UpdateMenu");

        LevelSelectorParent = GameObject.Find("Camera");
        deactivateAllGUIElements();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    //GESTITE LE AZIONI ALLE NOTIFICHE
    public void OnChangeStatus()
    {
        Debug.Log("----> CHANGED STATUS: " + GameState.ActualGameStatus);
        setElementsVisibility();
    }

    //GESTITE LE VISIBILITA DEGLI ELEMENTI
    private void setElementsVisibility()
    {
        // Every state first hides everything, so a state with no panel case, such as Update_level,
        // leaves nothing shown.
        deactivateAllGUIElements();

        switch (GameState.ActualGameStatus)
        {
            case GameStates.Main_Menu_Selection:
                activeGUIElement(Menu);
                activeGUIElement(MainMenuGui);
                break;
            case GameStates.Pause_Paused:
                activeGUIElement(MenuPause);
                break;
            case GameStates.Difficulty_selection:
                activeGUIElement(MenuDifficulty);
                break;
            case GameStates.Level_selection:
                // A fresh selector is created each time this state is entered; the previous one
                // was already destroyed by deactivateAllGUIElements above.
                LevelSelector = createFromPrefab("LevelSelector");
                if (LevelSelectorParent != null)
                {
                    LevelSelector.transform.parent = LevelSelectorParent.transform;
                }
                break;
            case GameStates.Playng:
                activeGUIElement(InGameGUI);
                break;
			case GameStates.GameOver_Start:
				activeGUIElement(MenuGameOver);
				break;
			case GameStates.Level_completed_start:
				activeGUIElement(MenuNextLevel);
				break;
            case GameStates.Update_level:
                break;
            default:
                break;
        }
    }
    
    //FUNZIONI SUPPORTO
	
	private void deactivateAllGUIElements(){

        if (LevelSelector != null)
        { 
            destroyGameObject(LevelSelector);
        }

		deactiveGUIElement(Menu);
		deactiveGUIElement(MenuPause);
		deactiveGUIElement(MenuDifficulty);
        deactiveGUIElement(MainMenuGui);
        deactiveGUIElement(InGameGUI);
		deactiveGUIElement(MenuGameOver);
		deactiveGUIElement(MenuNextLevel);
    }

    private void deactivateMainMenu()
    {
        MainMenuGui.active = false;
    }

    private void activateMainMenu()
    {
        MainMenuGui.active = true;
    }

    private GameObject createFromPrefab(string prefabName)
    {
        return Instantiate(Resources.Load(prefabName)) as GameObject;
    }

    private void destroyGameObject(GameObject gameObject)
    {
        GameObject.Destroy(gameObject);
    }

    private void activeGUIElement(GameObject obj){
		obj.transform.localPosition = new Vector3(0,obj.transform.localPosition.y,obj.transform.localPosition.z);
	}
	
	private void deactiveGUIElement(GameObject obj){
		obj.transform.localPosition = new Vector3(-5000,obj.transform.localPosition.y,obj.transform.localPosition.z);
	}
	
	/// <summary>
	/// Coroutine that moves localPosition from its current value to position over roughly time
	/// seconds. Each frame it advances t by the frame delta divided by time, then snaps to the
	/// exact end. For example, time 0.5 at 60 fps takes about 30 frames. A time of zero makes t
	/// infinite after the first frame, so the object jumps to the end.
	/// </summary>
	private IEnumerator MoveTo(GameObject ObjectToMove, Vector3 position, float time)
    {
        Vector3 start = ObjectToMove.transform.localPosition;
        Vector3 end = position;
        {
            float t = 0;

            while (t < 1)
            {
                yield return null;
                t += Time.deltaTime / time;
                ObjectToMove.transform.localPosition = Vector3.Lerp(start, end, t);
            }
        }
        ObjectToMove.transform.localPosition = end;
    }

    //FUNZIONI BASE
    private void AddListeners()
    {
        Messenger.AddListener(RegisteredEvents.change_gamestatus.ToString(), OnChangeStatus);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(RegisteredEvents.change_gamestatus.ToString(), OnChangeStatus);
    }
}
