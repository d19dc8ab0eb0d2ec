/*
 * Builds and scrolls a horizontal strip of world pages. Start loads the world list, sizes and
 * positions the strip for that count, instantiates one WorldGameLevelSelector per world, then
 * broadcasts hide. Left and right swipes, honoured only during level selection, change the active
 * index and an x target by one. FixedUpdate eases the strip toward that target. Game status
 * changes broadcast show or hide to every page and element.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldSelectorCode : MonoBehaviour {

    public WorldGameLevelSelector worldGameLevelSelector;








    #region Object State
    /// <summary>
    /// Index of the world in view, from 0 up to the world count minus 1.
    /// </summary>
    private int activeWorldPosition = 0;
    private float height = Screen.height;
    private float width = Screen.width;

    private float paddingY = 0.1f;
    private float paddingX = 0.2f;

    List<World> worlds = new List<World>();

    /// <summary>
    /// -1000 means no target yet; FixedUpdate leaves the strip still until InitContainer replaces
    /// it.
    /// </summary>
    private float activeWorldPositionTarget = -1000f;

    #endregion Object State




    #region Public Properties

    public float Height
    {
        get { return height; }
        set { height = value; }
    }


    public float Width
    {
        get { return width; }
        set { width = value; }
    }


    public float PaddingY
    {
        get { return paddingY; }
        set { paddingY = value; }
    }


    public float PaddingX
    {
        get { return paddingX; }
        set { paddingX = value; }
    }


    public List<World> Worlds
    {
        get { return worlds; }
        set { worlds = value; }
    }


    public int ActiveWorldPosition
    {
        get { return activeWorldPosition; }
        set { activeWorldPosition = value; }
    }
    #endregion Public Properties




    #region Awake

    void Awake()
    {
        // Removed in OnDestroy, and also in setUnVisible.
        FingerGestures.OnSwipe += FingerGestures_OnSwipe;
    }

    #endregion Awake



	// Use this for initialization
	void Start ()
	{
        Debug.Log(DataType.settings_worlds_template);
        initObjects();
	}

    public void initObjects()
    {
        // The list's runtime type tells DataManager to load a List<World>.
        worlds = (List<World>) DataManager.LoadResourceSaved(DataType.settings_worlds_template, worlds.GetType());
        InitContainer(Worlds);
        InstantiateChilds(Worlds);
        // Sent after instantiation. Pages and elements subscribed during their Awake inside
        // Instantiate, so they all start hidden.
        Messenger.Invoke("SelectLevelMenu_SetUnvisible");
    }

	
	// Update is called once per frame
	void FixedUpdate ()
	{
        if ( activeWorldPositionTarget != -1000)
        {
            // SmoothStep with a constant 0.11 covers about 3.4% of the remaining gap each step,
            // e.g. from 0 toward -1 the first step reaches about -0.034.
            transform.position = new Vector3(Mathf.SmoothStep(transform.position.x, activeWorldPositionTarget, 0.11f),
                                             transform.position.y,
                                             transform.position.z);
        }
	}


    void OnDestroy()
    {
        FingerGestures.OnSwipe -= FingerGestures_OnSwipe;
    }

    #region Scene Instantiate

    private void InstantiateChilds(List<World> _worlds)
    {
        // The loop index is the page position, so pages are laid out in list order.
        for (int i = 0; i < _worlds.Count; i++)
        {
            WorldGameLevelSelector worldGameLevelSelectorInst = Instantiate(worldGameLevelSelector, transform.position, transform.rotation) as WorldGameLevelSelector;
            // Must be set before InitMe, because the page's InitContainer reads ParentContainer's
            // position.
            worldGameLevelSelectorInst.ParentContainer = gameObject;
            worldGameLevelSelectorInst.InitMe(_worlds[i], i, _worlds.Count);
        }
    }

    private void InitContainer(List<World> _worlds)
    {
        // The x scale is the per-page term times the world count, and y is the converted height
        // less paddingY.
        transform.guiTexture.transform.localScale = new Vector3((PositionHelper.base1ConversionX(width) - paddingX) * _worlds.Count, PositionHelper.base1ConversionY(height) - paddingY, 0.5f);
        transform.guiTexture.transform.position = Vector3.zero;
        // x becomes half the world count, e.g. 2.0 for 4 worlds, and y becomes half the converted
        // height.
        transform.guiTexture.transform.position += new Vector3(0.5f * _worlds.Count,
                                                               PositionHelper.base1ConversionY(height) / 2,
                                                               0);

        // Starting the target at the current x means the strip does not move until the first
        // swipe.
        activeWorldPositionTarget = transform.position.x;
        
    }

    #endregion Scene Instantiate





    private void setVisible()
    {
        gameObject.SetActiveRecursively(true);
    }

    private void setUnVisible()
    {
        gameObject.SetActiveRecursively(false);
        FingerGestures.OnSwipe -= FingerGestures_OnSwipe;
    }


    private void OnEnable()
    {
        // Status changes are heard only while this object is enabled.
        Messenger.AddListener(RegisteredEvents.change_gamestatus.ToString(), OnChangeStatus);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(RegisteredEvents.change_gamestatus.ToString(), OnChangeStatus);
    }

    /// <summary>
    /// The world pages are shown while a level is chosen and hidden in every other state.
    /// </summary>
    private void OnChangeStatus()
    {
        if (GameState.ActualGameStatus == GameStates.Level_selection)
            Messenger.Invoke("SelectLevelMenu_SetVisible");
        else
            Messenger.Invoke("SelectLevelMenu_SetUnvisible");
    }


    private void FingerGestures_OnSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        // Swipes are ignored in every other game state.
        if (GameState.ActualGameStatus != GameStates.Level_selection && GameState.ActualGameStatus != GameStates.Level_selected) return;
        // A left swipe shows the next world and a right swipe the previous one.
        if (direction == FingerGestures.SwipeDirection.Left ) { GotoNext(); }

        if (direction == FingerGestures.SwipeDirection.Right ) { GotoPrev(); }
    }

    private void GotoNext()
    {
        Debug.Log("gotonext");
        // With 3 worlds the index goes 0 to 1 to 2 while the target drops by 1 each time, and a
        // third left swipe is ignored.
        if (activeWorldPosition < worlds.Count - 1)
        {
            activeWorldPositionTarget -= 1;
            activeWorldPosition += 1;
        }
    }

    private void GotoPrev()
    {
        // At the first world a right swipe changes nothing.
        if (activeWorldPosition > 0)
        {
            activeWorldPositionTarget += 1;
            activeWorldPosition -= 1;
        }
    }


    private void SaveTemplate()
    {
        // Writes a list holding one default World to settings_worlds_template, the resource
        // initObjects loads.
        worlds = new List<World>();
        worlds.Add(new World());

        DataManager.serializeObjectToFile(
            worlds,
            DataType.settings_worlds_template
            );
    }
}
