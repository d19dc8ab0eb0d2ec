/*
 * Shows the end-of-level win or lose panel through the inherited AutoScaleMenu. The
 * level_completed event sets a "pieces placed" title with the Win texture, and game_limitover sets
 * a time-over title with the Lose texture; each then changes the game status. OnGUI shows the
 * texture and menu only in GameOver_Start or Level_completed_start and hides the texture
 * otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VisualMessageManager : AutoScaleMenu
{
		public Texture Win;
		public Texture Lose;

		public GUISkin DefaultGUIStyle;

		private string Message = string.Empty;
		
		void ClearInfo()
		{
		}
		
		void On_level_complete_InVisualMessageManager(GameLevel gameLevel, int nPieces)
		{
				Debug.Log ("OnStageComplete dal VisualMessageManager.");

				// For example, 30 pieces on level "3" gives "30 pieces placed.", then a new line
				// and "Level 3 completed!!!".
				MenuTitle = nPieces.ToString () + " pieces placed." + Environment.NewLine + "Level " + gameLevel.Id + " completed!!!";

				guiTexture.texture = Win;
				// The title and texture are set before the status change, so the first OnGUI pass
				// in the new status already shows them.
				GameState.ChangeStatus (GameStates.Level_completed_start);
		}
		
		void OnGameOverWait ()
		{
				StartCoroutine (WaitFor (2.5f));
		}
		
		/// <summary>
		/// Waits the given number of seconds in a coroutine, then runs the same game-over step as
		/// the event; OnGameOverWait passes 2.5 s.
		/// </summary>
		IEnumerator WaitFor (float secondsToWait)
		{
				yield return new WaitForSeconds (secondsToWait);
		
				OnGameOver ();
		}
		
		void OnGameOver ()
		{
				Debug.Log ("OnGameOver dal VisualMessageManager.");
		
				MenuTitle = "Time is over!" + Environment.NewLine + "Try again!!!";
		
				guiTexture.texture = Lose;
				GameState.ChangeStatus (GameStates.GameOver_Start);
		}
		
		void OnEnable ()
		{
				AddListeners ();
		}
		
		void AddListeners ()
		{
				Messenger<GameLevel, int>.AddListener (RegisteredEvents.level_completed.ToString (), On_level_complete_InVisualMessageManager);
				Messenger.AddListener (RegisteredEvents.game_limitover.ToString (), OnGameOver);
		}
		
		void OnDisable ()
		{
				Messenger<GameLevel, int>.RemoveListener (RegisteredEvents.level_completed.ToString (), On_level_complete_InVisualMessageManager);
				Messenger.RemoveListener (RegisteredEvents.game_limitover.ToString (), OnGameOver);
		}
		
		void Start ()
		{
				base.Start ();
		}
		
		void Update ()
		{
				
		}
		
		public void OnGUI ()
		{
				if (GameState.ActualGameStatus == GameStates.GameOver_Start || GameState.ActualGameStatus == GameStates.Level_completed_start) {
						guiTexture.enabled = true;
						base.OnGUI();
				} else {
						guiTexture.enabled = false;
				}
		}

}
