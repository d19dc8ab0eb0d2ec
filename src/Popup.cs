/*
 * Shows a scrollable info popup drawn with immediate-mode GUI. An open_popup message passes a file
 * name and a contextual flag to PrepareContent. PrepareContent loads an InfoContent and sizes the
 * area; when it succeeds it saves the current game status as the scope status and switches to
 * Pop_Up_Info. OnGUI and Update draw the rows and show the textures only while the status is
 * Pop_Up_Info, and a close_popup message restores the saved status. One-finger drags move
 * scrollPosition so the list can be scrolled on touch screens.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
	public float width ;
	public float height ;
	private float top ;
	private float left ;
	
	public Vector2 scrollPosition ;
	public Texture CloseButtonTexture;
	private GUITexture closeButton;
	private bool visibility = false;
	private bool isContextual = false;
	private string longString = string.Empty;
	private InfoContent info;
	private Vector2 oldFingerPos;
	
	void Awake()
	{
		// Messenger listeners are added here and removed only in OnDestroy, so the popup keeps
		// receiving open and close messages while disabled.
		AddListeners ();
		// Needs a child object named CloseIcon with a GUITexture; OnGUI sets its enabled flag on
		// every GUI event.
		this.closeButton = transform.FindChild("CloseIcon").gameObject.guiTexture;
	}
	// Use this for initialization
	void Start ()
	{

	}
	
	/// <summary>
	/// The empty InfoContent set first is what OnGUI iterates if a contextual lookup returns early.
	/// </summary>
	private void PrepareContent(string infoFileName, bool isContextual)
	{
		//carico i dati dell'info
		this.info = new InfoContent();
		
		//setto dimensioni Area
		width	= Screen.width - 100;
		// On a 1024x768 screen the area is 924x668 at (40,40); on a phone top moves to 80 and
		// height drops to 628, so the bottom edge stays at 708.
		height 	= Screen.height - 100;
		top		= 40f;
		left	= 40f;

		if(ResourcesManager.GetDeviceType() == DeviceTypes.Phone)
		{
			top = (top + 40f);
			height -= 40f;
		}
		
		longString = string.Empty;
		
		// Any exception while loading falls back to the content named error, and execution goes on
		// to open the popup.
		try
		{
			if(isContextual)
			{
				// Keyed on the status saved by an earlier ChangeScopeStatus call, not the current
				// one. Every state except Playng and Level_selection returns here, before the
				// status change below, so no popup opens for them.
				switch(GameState.ScopeGameStatus)
				{
				case GameStates.Null:
					return;
				case GameStates.Game_Start:
					return;
				case GameStates.Load_Start:
					return;
				case GameStates.Load_Loaded:
					return;
				case GameStates.Playng:
					Debug.Log("In Game leggo file contestuale: "+GameState.ActualLevel.Id + " - "+DataTypeEnum.world_level_credits_info);
					// In game the id of GameState.ActualLevel names the content and infoFileName
					// is ignored.
					this.info = new InfoContent(GameState.ActualLevel.Id, DataTypeEnum.world_level_credits_info);
					break;
				case GameStates.Pause_Start:
					return;
				case GameStates.Pause_Paused:
					return;
				case GameStates.Resume_Start:
					return;
				case GameStates.Resume_Resumed:
					return;
				case GameStates.Difficulty_selection:
					return;
				case GameStates.Difficulty_selected:
					return;
				case GameStates.Level_selection:
					Debug.Log("In level selection: "+infoFileName +" - " + DataTypeEnum.selection_level_info);
					this.info = new InfoContent(infoFileName, DataTypeEnum.world_level_credits_info);
					break;
				case GameStates.Level_selected:
					return;
				case GameStates.Level_completed_start:
					return;
				case GameStates.Level_completed_end:
					return;
				case GameStates.GameOver_Start:
					return;
				case GameStates.GameOver_End:
					return;
				case GameStates.GoTo_Next_Level:
					return;
				case GameStates.Main_Menu_Selection:
					return;
				case GameStates.Main_Menu_Selected:
					return;
				case GameStates.Game_Mode_Selection:
					return;
				case GameStates.Game_Mode_Selected:
					return;
				case GameStates.Pop_Up_Info:
					return;
				default:
					return;
				}
			}
			else
			{
				Debug.Log("Non è un contenuto contestuale: " + infoFileName);
				this.info = new InfoContent(infoFileName);
			}
		}
		catch (System.Exception)
		{
			//se non trova generici errori, carico un errore
			this.info = new InfoContent("error");
		}
		
		// Skipped when a popup is already showing; otherwise Pop_Up_Info itself would be saved as
		// the scope status and ClosePopup would return to the popup.
		if(GameState.ActualGameStatus != GameStates.Pop_Up_Info)
		{
			GameState.ChangeScopeStatus(GameState.ActualGameStatus);
			GameState.ChangeStatus(GameStates.Pop_Up_Info);
		}
	
	}
	
	private void AddContentText(ContentText content)
	{
		longString += content.TextContent + System.Environment.NewLine;
	}
	
	//area di testo
	private void OnGUI()
	{
		// Recomputed on every GUI event, so visibility follows the game status without a separate
		// show or hide call.
		this.visibility = (GameState.ActualGameStatus == GameStates.Pop_Up_Info);
		
		if(this.visibility)
		{
			GameManager gameManager = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
 			// The skin comes from the GameManager found in the scene on every draw; if none exists
 			// this line throws.
 			GUI.skin = gameManager.GameGUIManager.GameGUISkin;
			
			this.closeButton.enabled = true;
			GUILayout.BeginArea ( new Rect (left, top, width, height));
	
			//column area
			this.scrollPosition = GUILayout.BeginScrollView (scrollPosition , GUILayout.Width (width), GUILayout.Height(height));
			
			foreach (ContentText content in this.info.Contents)
			{
				//oggetto riga
				switch(content.Type)
				{
				// Text rows that carry a link become buttons that open the URL; rows without one
				// are plain labels.
				case ContentType.text:
					//se non c'è il link www metto il testo semplice altrimenti metto il btn
					if(string.IsNullOrEmpty(content.WWWLink) )
					{
						GUILayout.Label(content.TextContent);
					}
					else
					{
						if(GUILayout.Button(content.TextContent))
						{
							Application.OpenURL(content.WWWLink);
						}
					}
					break;
				case ContentType.image:
					// For image rows TextContent holds a Resources path, and the texture is loaded
					// again on each draw.
					Texture textrue = Resources.Load(content.TextContent) as Texture;
					GUILayout.Label(textrue);
					break;
				default:
					break;
				}
			}
			
			//spazio x permettere lo scrolling
			GUILayout.Space(40f);
			// The 40-pixel space added just before this leaves blank room after the last row
			// inside the scroll view.
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
		
		// Runs whether or not the popup was drawn, so the close icon is hidden again once the
		// status leaves Pop_Up_Info.
		this.closeButton.enabled = visibility ;
	}
	
	void Update()
	{
		if(GameState.ActualGameStatus == GameStates.Pop_Up_Info)
		{
			// This object's own GUITexture is shown only while the status is Pop_Up_Info, matching
			// the close-icon rule in OnGUI.
			this.guiTexture.enabled = true;
		}
		else
		{
			this.guiTexture.enabled = false;
		}
	}
	
	//bottone premuto
	private void ClosePopup()
	{
		// Returns to the status that PrepareContent saved before opening.
		GameState.ChangeStatus(GameState.ScopeGameStatus);
	}
	
	
	//Touch section
	private void FingerGestures_OnFingerMoveBegin(int fingerIndex, Vector2 fingerPos)
	{
		oldFingerPos = fingerPos;
	}
	private void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
	{
		
		// Example: a finger moving from y=100 to y=130 makes the difference (0,-30), so
		// scrollPosition.y grows by 30.
		scrollPosition = scrollPosition - (oldFingerPos - fingerPos);
		
		oldFingerPos = fingerPos;
	}
	
	private void FingerGestures_OnFingerMoveEnd(int fingerIndex, Vector2 fingerPos)
	{
		
	}
	
	//end touch section
	
	private void AddListeners()
	{
		Messenger<string, bool>.AddListener(RegisteredEvents.open_popup.ToString(), PrepareContent);
		Messenger.AddListener(RegisteredEvents.close_popup.ToString(), ClosePopup);
	}
	
	
	void OnEnable()
	{
		// These gesture handlers are removed in OnDestroy, not in OnDisable.
		FingerGestures.OnFingerMoveBegin += FingerGestures_OnFingerMoveBegin;
		FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
		FingerGestures.OnFingerMoveEnd += FingerGestures_OnFingerMoveEnd;
	}
	
	void OnDestroy()
	{
		Messenger<string, bool>.RemoveListener(RegisteredEvents.open_popup.ToString(),  PrepareContent);
		Messenger.RemoveListener(RegisteredEvents.close_popup.ToString(), ClosePopup);
		FingerGestures.OnFingerMoveBegin -= FingerGestures_OnFingerMoveBegin;
		FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
		FingerGestures.OnFingerMoveEnd -= FingerGestures_OnFingerMoveEnd;
	}
}
