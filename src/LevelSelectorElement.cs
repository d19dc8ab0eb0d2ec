/*
 * One level button in the level selector grid. InitElement copies a GameLevel, shows its name,
 * icon, lock and completion star, measures its texture and places itself in a grid slot under its
 * parent. Touches and mouse clicks lead to buttonPressed. A locked level opens a popup; an
 * unlocked one spawns an effect, moves the game state on, stores the level in
 * GameState.ActualLevel and broadcasts a level button press. Show and hide messages are subscribed
 * from Awake until OnDestroy. Each re-enable runs InitElement again, so the lock and star reflect
 * the player's current progress.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections;

public class LevelSelectorElement : MonoBehaviour
{

	#region Other menuItem Properties
    private GameObject ControlledObject;
    public GameLevel gameLevel;
    /// <summary>
    /// position and columns are kept so OnEnable can lay the element out again in the same slot.
    /// </summary>
    private int position;
    private int columns;

	

	public Texture lockTexture;

	private GUITexture GUIThumb;
	
	private GUIText GUIDescription;

	public GameObject ParentContainer;
	
	#endregion

	/// <summary>
	/// Taken from the texture's pixel inset; the offset and the grid slot are derived from them.
	/// </summary>
	private float elementWidth;
	private float elementHeight;
	private Vector2 elementOffset;

	public LevelSelectorElement(GameObject prefab,string _id, int _position, int _columns){
		ControlledObject = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		GameManager gm = ControlledObject.GetComponent(typeof(GameManager)) as GameManager;
		gameLevel = gm.GameLevelManager.GetLevelById(_id);
		
		SetVisualElements();
		SetElementDimension();
		SetOffset();
	}

	// Use this for initialization
	void Awake ()
	{
        // The listeners survive deactivation because they are removed only in OnDestroy, so a
        // hidden element still hears the show message.
        AddListeners();
    }

    void Start()
	{
	}
    /// <summary>
    /// SetElementDimension must run before SetOffset and SetElementPosition, which read the
    /// measured size. SetElementPosition also needs the transform to have a parent already.
    /// </summary>
    public void InitElement(GameLevel _gameLevel, int _position, int _columns)
    {
        // Stores a fresh copy rather than the caller's object, so its lock is recomputed against
        // the player's experience now.
        setGameLevel(_gameLevel);
        position = _position;
        columns = _columns;

        SetVisualElements();
        SetElementDimension();
        SetOffset();
        SetElementPosition(_position, _columns);
    }


    private void setGameLevel(GameLevel _gameLevel)
    {
        gameLevel = new GameLevel(_gameLevel.Id,
                                  _gameLevel.Name,
                                  _gameLevel.Description,
                                  _gameLevel.IconName,
                                  _gameLevel.ImageName,
                                  _gameLevel.Threshold > GameState.ActualPlayer.Experience,
                                  _gameLevel.Threshold,
                                  _gameLevel.Weight,
                                  _gameLevel.Width,
                                  _gameLevel.Height);
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Every touch that begins on the texture fires a press, so two fingers on one button start
        // it twice in one frame.
        foreach (Touch touch in Input.touches)
        {
            // Each touch is tested separately against this element's texture.
            if (GUIEventHelper.IsTextureTouch(touch, guiTexture))
            {
                buttonPressed();
            }
        }

    }


	private void SetVisualElements(){

		guiText.text = gameLevel.Name;
        // Gray is the idle tint, matching what OnMouseExit restores.
        guiTexture.color = Color.gray;

        // Without an icon name the prefab's own texture is kept.
        if (!string.IsNullOrEmpty(gameLevel.IconName))
        {
            guiTexture.texture = DataManager.ReadTextureFromFile(GameSettingsManager.GetLevelIconPath(gameLevel));
        }

        // The lock follows the level on every showing; the star is only ever enabled here, so it
        // relies on the prefab starting with it off.
        transform.FindChild("LockTexture").gameObject.guiTexture.enabled = gameLevel.IsLocked;

        // The star shows once the player's completed list contains this level id.
        if (GameState.ActualPlayer.CompletedLevelsId.Contains(gameLevel.Id))
        {
            GUITexture texLock = transform.FindChild("StarTexture").gameObject.guiTexture;
            texLock.enabled = true;        
        }
    }

	private void SetOffset()
	{
		// Height is passed before width.
		elementOffset = PositionHelper.OffSetObject(elementHeight, elementWidth);
	}
	
	private void SetElementDimension()
	{
		// guiTexture.guiTexture resolves to the same component, so this is this element's own
		// inset.
		elementHeight = guiTexture.guiTexture.pixelInset.height;
		elementWidth = guiTexture.guiTexture.pixelInset.width;
	}
	
	//calcolo la posizione su schermo
	public Vector2 SetElementPosition(int _position, int _columns)
	{
		//ottieni la posizione
		Vector2 position = PositionHelper.SetPosition((int)elementWidth, (int)elementHeight, (int)(elementHeight * 1.3), (int)(elementWidth * 1.2), _position, _columns, new Vector2(transform.parent.position.x, transform.parent.position.y));
		// apply a behind level
		transform.position = new Vector3(position.x, position.y, 0.001f);
		
		//return result
		return position;
	}
	
	/// <summary>
	/// Unity calls this for mouse clicks, which gives the same result as a touch.
	/// </summary>
	public void OnMouseDown()
	{
        buttonPressed();
	}

    private void buttonPressed()
    {
        // Locked levels open a popup keyed by the level id instead of starting the level.
        if (gameLevel.IsLocked == true)
        {
            Messenger<string, bool>.Invoke(RegisteredEvents.open_popup.ToString(), gameLevel.Id, true);
        }
        else
        {

            // The effect is created at the element's position and rotation.
            GameObject go = Instantiate(Resources.Load("Prefabs/Effects/Explosion/Explosion"), transform.position, transform.rotation) as GameObject;
            delay(2.0f);
            // Status becomes Level_selected and scope becomes Playng. Loading.Update later uses
            // that scope to move the status on to Playng.
            GameState.ChangeStatus(GameStates.Level_selected);
            GameState.ChangeScopeStatus(GameStates.Playng);
            
            // A separate copy is stored, so later changes to this element do not reach
            // GameState.ActualLevel.
            GameState.ActualLevel = new GameLevel(gameLevel.Id, gameLevel.Name, gameLevel.Description, gameLevel.IconName, gameLevel.ImageName, gameLevel.IsLocked, gameLevel.Threshold, gameLevel.Weight, gameLevel.Width, gameLevel.Height);
            
            // The same event that EventSoundCode listens to, so selecting a level also plays its
            // sound.
            Messenger<ActionButtons>.Invoke(RegisteredEvents.GUI_button_pressed.ToString(), ActionButtons.level);
        }
    }

    private IEnumerable delay(float secondToWait)
    {
        yield return new WaitForSeconds(secondToWait);
    }


    /// <summary>
    /// Hover highlighting applies only to unlocked levels; locked ones stay gray.
    /// </summary>
    public void OnMouseOver()
    {
        if (gameLevel.IsLocked != true)
        {
            guiTexture.color = Color.white;
        }
    }

    public void OnMouseExit()
    {
        if (gameLevel.IsLocked != true)
        {
            guiTexture.color = Color.gray;
        }
    }

    private void setVisible()
    {
        // Activating the object triggers OnEnable, which lays the element out again.
        gameObject.SetActiveRecursively(true);
    }

    private void setUnVisible()
    {
        gameObject.SetActiveRecursively(false);
    }

    private void OnEnable()
    {
        // Skipped until a level has been assigned, for example when OnEnable runs during
        // Instantiate before InitElement.
        if (gameLevel != null) InitElement(gameLevel, position, columns);
    }

    private void AddListeners()
    {
        // The same message names are used by WorldGameLevelSelector and WorldSelectorCode, so
        // pages and their elements show and hide together.
        Messenger.AddListener("SelectLevelMenu_SetVisible", setVisible);
        Messenger.AddListener("SelectLevelMenu_SetUnvisible", setUnVisible);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("SelectLevelMenu_SetVisible", setVisible);
        Messenger.RemoveListener("SelectLevelMenu_SetUnvisible", setUnVisible);
    }
}
