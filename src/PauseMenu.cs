/*
 * Holds both the pause button and the pause menu. The button icon changes with the game status,
 * and tapping it sends pause_pause. The inherited menu with four actions is drawn only while the
 * game is in Pause_Paused.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseMenu : AutoScaleMenu
{	
		public Texture PauseImage;
		public Texture BackImage;
		
		// Use this for initialization
		void Start ()
		{
				// base.Start runs first, then the title and buttons are set on top of it.
				base.Start ();
		
				MenuTitle = "Pause Menu'";
		
				buttons = new List<RalvevanGUIMenuItem> ();
				buttons.Add (new RalvevanGUIMenuItem ("Resume", "Resume", ActionButtons.pause_resume));
				buttons.Add (new RalvevanGUIMenuItem ("Restart", "Restart", ActionButtons.pause_restart));
				buttons.Add (new RalvevanGUIMenuItem ("Choose Level", "Choose Level", ActionButtons.pause_next_level));
				buttons.Add (new RalvevanGUIMenuItem ("Return to Menu'", "Return to Menu'", ActionButtons.pause_back_to_mainmenu));
		}
		
		public void OnGUI ()
		{
				if (GameState.ActualGameStatus == GameStates.Pause_Paused) {
						base.OnGUI();
				}
		}

		void FixedUpdate()
		{
				if (Input.touchCount > 0 && GUIEventHelper.IsTextureTouch (Input.GetTouch (0), guiTexture)) {
						OnMouseDown();
				}

				// While playing, the icon shows PauseImage; in any other status it shows
				// BackImage.
				if (GameState.ActualGameStatus == GameStates.Playng) {
						guiTexture.texture = PauseImage;
				} else {
						guiTexture.texture = BackImage;
				}
		}

		void OnMouseDown()
		{
				Messenger<ActionButtons>.Invoke (RegisteredEvents.GUI_button_pressed.ToString (), ActionButtons.pause_pause);
		}

}
