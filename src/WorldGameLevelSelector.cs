/*
 * One page of the level selector, showing a single World. Awake picks the large or medium level
 * prefab and the title font by device type, then subscribes to show and hide messages.
 * WorldSelectorCode instantiates the page, sets ParentContainer and calls InitMe. InitMe titles
 * the page, scales it, shifts it sideways by its index and creates one LevelSelectorElement per
 * level in the world's set. Start then parents the page under ParentContainer.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldGameLevelSelector : MonoBehaviour {

    /// <summary>
    /// Replaced in Awake for tablets and phones; other device types keep the inspector value.
    /// </summary>
    public GameObject LevelElement;
    public GameObject ParentContainer;
    public GameObject MidLevelSelectorElement;
    public GameObject BigLevelSelectorElement;

    public Font MidFont;
    public Material MidMaterial;

    public Font BigFont;
    public Material BigMaterial;

    /// <summary>
    /// Screen size is captured when the component is created and does not follow later resolution
    /// changes.
    /// </summary>
    private float height = Screen.height;
    private float width =  Screen.width;

    /// <summary>
    /// Passed to every level element as its grid column count.
    /// </summary>
    private int columns = 5;

    private float paddingY = 0.2f;
    private float paddingX = 0.1f;

    List<World> worlds = new List<World>();

    #region Public Properties

    /// <summary>
    /// Returns the stored height less padding on both sides, e.g. 768 with paddingY 0.2 gives
    /// 767.6.
    /// </summary>
    public float Height
    {
        get { return height - paddingY * 2; }
        set { height = value; }
    }


    public float Width
    {
        get { return width - paddingX * 2; }
        set { width = value; }
    }


    public int Columns
    {
        get { return columns; }
        set { columns = value; }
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

    #endregion Public Properties

    // Use this for initialization

    void Awake()
    {
        // Awake runs inside Instantiate, so the device prefab is chosen before WorldSelectorCode
        // calls InitMe.
        chargeResource();
        AddListeners();
    }

    void Start()
    {
        // Start runs after InitMe, and setting the parent keeps the world position already
        // computed.
        gameObject.transform.parent = ParentContainer.transform;    
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void InitMe(World _world, int _position, int _worldCount)
    {
        // Names the GameObject after the world and shows the same text in the Title child.
        name = _world.Name;
        GUIText title = transform.FindChild("Title").gameObject.guiText;
        title.text = name;

        InitContainer(_position, _worldCount);

        chargeLevels(_world);
    }

    private void InitContainer( int _position, int _worldCount)
    {
        // Resetting the scale first keeps repeated calls from shrinking it further; with the
        // defaults it ends at (0.9, 0.8, 1).
        transform.guiTexture.transform.localScale = Vector3.one;
        transform.guiTexture.transform.localScale -= new Vector3(PaddingX, PaddingY, 0);

        transform.guiTexture.transform.position = ParentContainer.transform.position;

        // The x shift centres the row and spaces pages by index. For example, 3 worlds start at
        // 0.5 - 1.5 = -1.0, and each later index adds one converted page width.
        transform.guiTexture.transform.position += new Vector3 (0.5f + (-0.5f * _worldCount + PositionHelper.base1ConversionX(Width) * _position),
                                                                0,
                                                                ParentContainer.transform.position.z + 0.0001f);

    }

    private void chargeLevels(World _world)
    {
        // Incremented before use, so elements receive 1-based positions.
        int _levelCount = 0;
        // Uses the first GameManager found in the scene to get the world's level set.
        GameManager gm = FindObjectOfType(typeof(GameManager)) as GameManager;

        foreach (GameLevel _gameLevelItem in gm.GameLevelManager.ChargeLevelsetByWorldId(_world.LevelSetId))
        {
            _levelCount++;
            GameObject go = Instantiate(LevelElement, Vector3.zero, Quaternion.identity) as GameObject;

            // Parenting must happen before InitElement, because SetElementPosition reads
            // transform.parent.position.
            go.transform.parent = transform;
            go.name = _gameLevelItem.Name;

            LevelSelectorElement selectorElement = go.GetComponent(typeof(LevelSelectorElement)) as LevelSelectorElement;
            selectorElement.InitElement(_gameLevelItem, _levelCount, columns);
            selectorElement.transform.position = this.transform.position;
        }

    }

    private void chargeResource()
    {
        GUIText title = transform.FindChild("Title").gameObject.guiText;
        // Other device types leave the prefab, font and material as set in the inspector.
        switch (ResourcesManager.GetDeviceType())
        {
            case DeviceTypes.Tablet:
                Debug.Log("è tablet");
                LevelElement = BigLevelSelectorElement;
                title.font = BigFont;
                title.material = BigMaterial;
                break;
            case DeviceTypes.Phone:
                Debug.Log("è phone");
                LevelElement = MidLevelSelectorElement;
                title.font = MidFont;
                title.material = MidMaterial;
                break;
            default:
                break;
        }
    }

    private void setVisible()
    {
        // Also toggles the child level elements, which receive the same messages themselves.
        gameObject.SetActiveRecursively(true);
    }

    private void setUnVisible()
    {
        gameObject.SetActiveRecursively(false);
    }

    private void AddListeners()
    {
        // Kept while inactive and removed only in OnDestroy, so a hidden page can be shown again.
        Messenger.AddListener("SelectLevelMenu_SetVisible", setVisible);
        Messenger.AddListener("SelectLevelMenu_SetUnvisible", setUnVisible);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("SelectLevelMenu_SetVisible", setVisible);
        Messenger.RemoveListener("SelectLevelMenu_SetUnvisible", setUnVisible);
    }

    private void SaveTemplate()
    {
        // Writes a list holding one default World to the same resource that WorldSelectorCode
        // loads.
        worlds = new List<World>();
        worlds.Add(new World());

        DataManager.serializeObjectToFile(
            worlds,
            DataType.settings_worlds_template
            );
    }
}
