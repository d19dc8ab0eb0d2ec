using UnityEngine;

public class PopupActivator : MonoBehaviour
{
	public string PopUpName;
	public bool isContextual;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Touches are checked every physics step. While the popup is open no further open requests are
	/// sent.
	/// </summary>
	void FixedUpdate()
    {
    	//se il pop up è aperto non apro altre cose
    	if(GameState.ActualGameStatus == GameStates.Pop_Up_Info)
    	{
    		return;
    	}
    	
    	// Recomputed every step, so the inspector value is overridden: it is true only during
    	// Playng.
    	isContextual = false;
    	if(GameState.ActualGameStatus == GameStates.Playng)
    	{
    		//se sono in game, abilito i popup contestuali
    		isContextual = true;
    	}
	
        if (Input.touchCount > 0 && GUIEventHelper.IsTextureTouch(Input.GetTouch(0), this.guiTexture) == true)
        {
        	OnMouseDown();
        }
    }
    
    public void OnMouseDown()
 	{
    	buttonPressed();
    }
	
	private void buttonPressed()
	{
		 Messenger<string, bool>.Invoke(RegisteredEvents.open_popup.ToString(), PopUpName, isContextual);
	}
	
	private void onClick()
	{
		 Messenger<string, bool>.Invoke(RegisteredEvents.open_popup.ToString(), PopUpName, isContextual);
	}
}
