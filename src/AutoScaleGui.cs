/*
 * Draws a vertically stacked, screen-centred button menu with Unity's immediate-mode GUI and turns
 * clicks into messages. AutoScaleMenu rebuilds a RalvevanGUIMenu layout from its button list on
 * every OnGUI pass and scales every size by the layout's coefficient. It broadcasts each clicked
 * item's ButtonEvent as GUI_button_pressed, which GameManager handles. The skin comes from
 * GameManager's GUIManager, which picks one of two skins by device type, so a GameManager must
 * exist in the scene before the menu draws. GUIEventHelper offers separate touch hit tests for
 * GUITexture objects.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Usefull class for manage style an events of touch objects.
/// </summary>
public class GUIEventHelper
{
    /// <summary>
    /// Determines whether the specified touch began on the specified gui texture.
    /// </summary>
    /// <param name='touchObj'>
    /// Touch object.
    /// </param>
    /// <param name='guiTextObject'>
    /// Gui texture object.
    /// </param>
    public static bool IsTextureTouch(Touch touchObj, GUITexture guiTextObject) {
        // Only a touch in its Began phase counts, so a finger held on or dragged over the texture
        // reports false after the frame it first touched down.
        if (touchObj.phase == TouchPhase.Began && 
            guiTextObject.HitTest(touchObj.position, Camera.current)) 
        {
            return true;
        }
        return false;
    }

    public static bool IsTextureTouch(GUITexture guiTextObject) {

        if (Input.touchCount < 1) {
            return false;
        }
        // Only the first active touch is tested; any other simultaneous touches are ignored.
        Touch touch = Input.GetTouch(0);
        return IsTextureTouch (touch, guiTextObject);
    }
}

public class AutoScaleMenu : MonoBehaviour {

    public GUISkin DefaultGUISkin;
    public GameManager gameManager;

    /// <summary>
    /// Menu entries, filled by other code; drawGui draws one button per item in list order, and an
    /// empty list draws only the title.
    /// </summary>
    internal List<RalvevanGUIMenuItem> buttons = new List<RalvevanGUIMenuItem>();
    internal string MenuTitle;

    public AutoScaleMenu()
    {

    }
	
    /// <summary>
    /// Replaces any GameManager set in the inspector with the first one found in the scene; drawGui
    /// reads its skin, so drawing fails without one.
    /// </summary>
    public void Start () {
		// get reference to the GameManager
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	// Update is called once per frame
	public void Update () {
	
	}

	public void OnGUI () {
		// The layout is rebuilt on every GUI event with fixed sizes at coefficient 1: 200 by 40
		// buttons, a side margin of 10, a height margin of 5, no header and a 40 footer.
		drawGui(new RalvevanGUIMenu(1f, buttons, 200, 40, 10, 5, 0, 40));
	}

    void drawGui(RalvevanGUIMenu _guiMenu)
    {
		GUI.skin = gameManager.GameGUIManager.GameGUISkin;
		int l = _guiMenu.GUIMenuItems.Count;
		float coeff = _guiMenu.Coefficient;

		float w = _guiMenu.ElementWidth * coeff;
		float h = _guiMenu.ElementHeight * coeff;
		float margin = _guiMenu.SideMargin * coeff;
		float heightmargin = _guiMenu.HeightMargin * coeff;

		float Hheader = _guiMenu.Header * coeff;
		float Hfooter = _guiMenu.Footer * coeff;


		// For three items at the sizes OnGUI passes, groupWidth is 200 + 2 * 10 = 220 and
		// groupheight is (40 + 2 * 5) * 3 = 150, so the group is drawn 190 tall once the footer is
		// added.
		float groupWidth = w + (margin * 2);
		float groupheight = ((h + (heightmargin * 2)) * l);

		int i = 0;

		GUIContent CenterContent = new GUIContent();
		CenterContent.text = MenuTitle;
		CenterContent.tooltip = "Copyright Seldatra.";

		// The footer enlarges only the group's height; the centring offset uses groupheight alone.
		GUI.BeginGroup (new Rect (Screen.width / 2 - groupWidth / 2, Screen.height / 2 - groupheight / 2, groupWidth, groupheight + Hfooter));

		// The title takes the row left free above the first button.
		GUI.Label(new Rect(margin, Hheader, w, h), CenterContent);

		foreach(RalvevanGUIMenuItem _element in _guiMenu.GUIMenuItems)
		{
			// i is incremented before use, so the first button sits one row (heightmargin + h)
			// below the header. With the default sizes, buttons start at y 45, 90 and 135, and the
			// last one ends at 175, inside the 190-tall group.
			i++; 
			
			if(GUI.Button(new Rect(margin, Hheader + ((heightmargin + h) * (i)), w , h ), _element.Text))
			{
				// Clicks are not acted on here: the item's ButtonEvent goes out as
				// GUI_button_pressed, and GameManager.OnButtonPressed handles it.
				Messenger<ActionButtons>.Invoke (RegisteredEvents.GUI_button_pressed.ToString (), _element.ButtonEvent);      			
			}
		}
		GUI.EndGroup();
    }
}

/// <summary>
/// Plain layout data for one drawGui pass: every size is multiplied by Coefficient before use, and
/// GUIMenuItems refers to the same list object that was passed in.
/// </summary>
class RalvevanGUIMenu
{
	public float Coefficient;

	public float ElementWidth;
	public float ElementHeight;
	public float SideMargin;
	public float HeightMargin;

	public float Header;
	public float Footer;

	public List<RalvevanGUIMenuItem> GUIMenuItems{get;set;}

	public RalvevanGUIMenu()
    {
    }

	public RalvevanGUIMenu(float _coefficient,
	                  List<RalvevanGUIMenuItem> _guiMenuItems,
	                  float _elementWidth, 
	                  float _elementHeight, 
	                  float _sideMargin, 
	                  float _heightMargin,
	                  float _header,
	                  float _footer)
    {
		this.Coefficient = _coefficient;

		this.GUIMenuItems = _guiMenuItems;
		
		this.ElementWidth = _elementWidth;
		this.ElementHeight = _elementHeight;
		this.SideMargin = _sideMargin;
		this.HeightMargin = _heightMargin;
		this.Header = _header;
		this.Footer = _footer;
    }
}


/// <summary>
/// One menu entry; drawGui reads only Text and ButtonEvent, and the three-argument constructor
/// leaves both game-status properties at their defaults.
/// </summary>
class RalvevanGUIMenuItem
{
	public string Text { get; set; }	
	public string Description { get; set; }	
	public GameStates ActualGameStatus { get; set; }
	public GameStates ScopeGameStatus { get; set; }
	public ActionButtons ButtonEvent{ get; set; }

	
    public RalvevanGUIMenuItem()
    {
    }

	public RalvevanGUIMenuItem(
	string _text,
	string _description, 
	ActionButtons _buttonAction)
	{
		SetValues (_text, _description, _buttonAction);
    }

	void SetValues(string _text, 
	               string _description, 
	               ActionButtons _buttonAction)
	{
		this.Text = _text;
		this.Description = _description;
		this.ButtonEvent = _buttonAction;
	}
}

/// <summary>
/// Holds the skin chosen for the running device; AutoScaleMenu reads GameGUISkin on every draw.
/// </summary>
public class GUIManager 
{
	public DeviceTypes DeviceType {get;set;}
	public GUISkin GameGUISkin {get;set;}

	public GUIManager()
	{
		
	}

	public GUIManager(GUISkin skin, GUISkin skinSmall)
	{
		Init(skin, skinSmall);
	}

	public void Init(GUISkin skin, GUISkin skinSmall)
	{
		// Only Tablet and Phone choose a skin; any other device type leaves GameGUISkin as it was,
		// which is null for a newly constructed manager.
		switch(ResourcesManager.GetDeviceType())
		{
		case DeviceTypes.Tablet:			
			this.GameGUISkin = skin;		
			break;
		case DeviceTypes.Phone:			
			this.GameGUISkin = skinSmall;		
			break;
		}
	}
}
