using UnityEngine;

public class title : MonoBehaviour {
	public GUITexture Image;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update ()
    {}
    
    /// <summary>
    /// Sets both scope and status to main menu before loading scene 1.
    /// </summary>
    public void GoToMainMenu(string lable)
    {
        Debug.Log("Event fired: "+lable);
        GameState.ChangeScopeStatus(GameStates.Main_Menu_Selection);
        GameState.ChangeStatus(GameStates.Main_Menu_Selection);
        
        // Scene index 1 must be the main menu scene in the build settings.
        Application.LoadLevel(1);
    }
}
