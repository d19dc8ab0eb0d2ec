/*
 * Fills and shows a shared modal found by the name "Modal". A click broadcasts open_popup with
 * this component's PopUpName and isContextual. Every enabled activator receives it, picks a
 * content source and loads an InfoContent. It then writes the text, image and link into the modal
 * and moves the modal to x 0; close_popup moves it back to -5000. In contextual states the content
 * comes from the current level or the requested name, otherwise from the requested name alone. Any
 * exception while loading falls back to the content named "error".
 */
using System;
using System.IO;
using System.Linq;

using UnityEngine;

public class ICPopupActivator : MonoBehaviour {
	
	public string PopUpName;
	private string popUpName;
	public bool isContextual;
    private bool _isContextual;
	
	public GameObject popup;
	public UILabel text;
	public UITexture img;
	
	public ICButtonExtLink link;
	
	private GameObject ElementCamera;
	
	
	private InfoContent info;
	// Use this for initialization
	void Start () {
		// The modal must exist under this name and have a label, a texture and a link button among
		// its children; the first of each that is found is used.
		popup = GameObject.Find("Modal");
		text = popup.gameObject.transform.GetComponentInChildren<UILabel>();
		img = popup.gameObject.transform.GetComponentInChildren<UITexture>();
		link = popup.gameObject.transform.GetComponentInChildren<ICButtonExtLink>();
        
	}
    
    void chargeData(){

        // The flag chosen in activePopup is overwritten here: only Playng, GoTo_Next_Level and
        // Level_selection count as contextual, whatever the message carried.
        if (GameState.ActualGameStatus == GameStates.Playng || 
            GameState.ActualGameStatus == GameStates.GoTo_Next_Level ||
            GameState.ActualGameStatus == GameStates.Level_selection
            )
        {
            _isContextual = true;
        }
        else {
            _isContextual = false;
        }
		
		// Cleared before loading, so text, image or link from a previous popup never carry over
		// into this one.
		info = new InfoContent();
		text.text = string.Empty;
		link.externalLink = string.Empty;
		img.mainTexture = null;
		
		try
		{
            if (_isContextual)
            { 
                // Keyed on ScopeGameStatus, not ActualGameStatus. Only Playng (loads the current
                // level's id) and Level_selection or GoTo_Next_Level (load the requested name)
                // load anything; every other scope keeps the empty InfoContent.
                switch (GameState.ScopeGameStatus)
                {
                        case GameStates.Null: break;
                        case GameStates.Game_Start: break;
                        case GameStates.Load_Start: break;
                        case GameStates.Load_Loaded: break;
                        case GameStates.Playng: 
                        Debug.Log("In Game leggo file contestuale: " + GameState.ActualLevel.Id + " - " + DataTypeEnum.world_level_credits_info);
                        info = new InfoContent(GameState.ActualLevel.Id, DataTypeEnum.world_level_credits_info); 
                        break;
                        case GameStates.Pause_Start: break;
                        case GameStates.Pause_Paused: break;
                        case GameStates.Resume_Start: break;
                        case GameStates.Resume_Resumed: break;
                        case GameStates.Difficulty_selection: break;
                        case GameStates.Difficulty_selected: break;
                        case GameStates.Level_selection: 
                        case GameStates.GoTo_Next_Level:
                            info = new InfoContent(popUpName, DataTypeEnum.world_level_credits_info); 
                        break;
                        case GameStates.Level_selected: break;
                        case GameStates.Level_completed_start: break;
                        case GameStates.Level_completed_end: break;
                        case GameStates.GameOver_Start: break;
                        case GameStates.GameOver_End: break;
                        case GameStates.Main_Menu_Selection: break;
                        case GameStates.Main_Menu_Selected: break;
                        case GameStates.Game_Mode_Selection: break;
                        case GameStates.Game_Mode_Selected: break;
                        case GameStates.Pop_Up_Info: break;
                    
                }
            }
			else{
                Debug.Log("Non è un contenuto contestuale: " + popUpName);
				info = new InfoContent(popUpName);
			}
		}
		catch(Exception)
		{			
			info = new InfoContent("error");			
		}
	}
	
	void writeData(){
			
			
		Texture texture;
			
		// Text items without a WWWLink are appended one per line. An item with a link replaces the
		// link instead of adding text, so the last linked item wins. Each image item replaces the
		// texture, so the last image is the one shown.
		foreach( ContentText content in info.Contents ) {
            switch (content.Type)
            {
                case ContentType.text:
					if(String.IsNullOrEmpty(content.WWWLink)){
                    	text.text += content.TextContent + System.Environment.NewLine;
					}
					else{
						link.externalLink = content.WWWLink;
					}
					
                    break;
                case ContentType.image:
					// Paths under "PuzzleImages/" are read from the documents folder:
					// "PuzzleImages/abc" becomes packages/abc.jpg there, with both slash kinds
					// turned into the platform separator. All other paths load from Resources.
					if(content.TextContent.Contains("PuzzleImages/")){
						string extPath = content.TextContent.Replace("PuzzleImages/",string.Empty);
						
						extPath = "packages/" + extPath + ".jpg";
						extPath = DataManager.pathForDocumentsFile(extPath);
						extPath =  extPath.Replace(@"\", System.IO.Path.DirectorySeparatorChar.ToString());
						extPath = extPath.Replace(@"/", System.IO.Path.DirectorySeparatorChar.ToString());
						texture = DataManager.ReadTextureFromFile(extPath);
						img.mainTexture = texture;
						img.MakePixelPerfect();
					}
					else{
                    	texture = Resources.Load(content.TextContent) as UnityEngine.Texture;
						img.mainTexture = texture;
						img.MakePixelPerfect();
					}
					
                    break;            
                    
                default: break;
            }        
        }
		
		
		// The link button is shown only when some text item supplied a link.
		if(link.externalLink == string.Empty){
			link.deactivate();
		}
		else{
			link.activate();
		}
	}
	
	/// <summary>
	/// Every message loads the name it carries; those not flagged contextual take this component's
	/// own inspector flag.
	/// </summary>
	void activePopup(string PopUpName, bool isContextual){
		
		if(isContextual){
			popUpName = PopUpName;
            _isContextual = isContextual;
        }
		else{
			popUpName = PopUpName;
			_isContextual = this.isContextual;
		}
		
		// Data is loaded before it is written, and the element camera is switched off before the
		// modal is moved to x 0.
		chargeData();
		writeData();
		elementStateException(false);
		popup.gameObject.transform.localPosition = new Vector3(0, popup.gameObject.transform.localPosition.y, popup.gameObject.transform.localPosition.z);
	}
	
	void deactivePopup(){
		elementStateException(true);
		popup.gameObject.transform.localPosition = new Vector3(-5000, popup.gameObject.transform.localPosition.y, popup.gameObject.transform.localPosition.z);
	}
	
	void OnClick(){			
		// Every activator in the scene listens to open_popup, so they all repopulate the same
		// modal with the name sent.
		Messenger<string,bool>.Invoke (RegisteredEvents.open_popup.ToString(), PopUpName, isContextual);
    }
	
	/// <summary>
	/// Acts only during Level_selection: the object named ElementCamera is cached on first use, set
	/// inactive while the popup is open and active again on close.
	/// </summary>
	void elementStateException(bool setVisible){
		
		if(GameState.ActualGameStatus == GameStates.Level_selection ){
			
			if(ElementCamera == null) ElementCamera = GameObject.Find("ElementCamera");
			
			if(ElementCamera != null){
				ElementCamera.active = setVisible;
			}
		}
	}
	
	void OnEnable()
	{
		AddListeners ();
	}
	
	void OnDisable()
	{
		Messenger<string,bool>.RemoveListener(RegisteredEvents.open_popup.ToString(), activePopup);
		Messenger.RemoveListener(RegisteredEvents.close_popup.ToString(), deactivePopup);		
	}
	
	private void AddListeners()
	{
		Messenger<string,bool>.AddListener(RegisteredEvents.open_popup.ToString(), activePopup);
		Messenger.AddListener(RegisteredEvents.close_popup.ToString(), deactivePopup);		
	}	
	
}
