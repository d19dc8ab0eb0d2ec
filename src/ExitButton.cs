/*
 * Sends the game_quit button message when the attached GUI texture is clicked or touched by the
 * first touch during a physics step. The touch check is skipped while the game status is
 * Pop_Up_Info.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
        if (GameState.ActualGameStatus == GameStates.Pop_Up_Info)
            return;

        if ((Input.touchCount > 0) && GUIEventHelper.IsTextureTouch(Input.GetTouch(0), guiTexture))
        {
            OnMouseDown();
        }
	}

    void OnMouseDown()
    {
        Messenger<ActionButtons>.Invoke(RegisteredEvents.GUI_button_pressed.ToString(), ActionButtons.game_quit);
    }

}
