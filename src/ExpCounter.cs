/*
 * Shows the current player's experience as a GUIText label, rewritten every fixed step from
 * GameState.ActualPlayer. At Start it picks a font and material by device type. While enabled it
 * subscribes to four puzzle events through Messenger, and OnDisable removes exactly the same four
 * so the registrations stay paired.
 */
using UnityEngine;

public class ExpCounter : MonoBehaviour
{	
		private int pieceCount;
		private int piecesPlaced;
		private int piecesScattered;
		private float puzzleProgress;
	
		public Font MidFont;
		public Material MidMaterial;
	
		public Font BigFont;
		public Material BigMaterial;
	
		// Use this for initialization
		void Start()
		{
				chargeResource();
		}
	
		// Update is called once per frame
		void FixedUpdate()
		{
				guiText.text = "Exp. " + GameState.ActualPlayer.Experience;
		}
	
		/// <summary>
		/// Only Tablet and Phone change the label; any other device type keeps the GUIText's
		/// existing font and material.
		/// </summary>
		void chargeResource()
		{
				DeviceTypes deviceType = ResourcesManager.GetDeviceType();
				Debug.Log("Device: " + deviceType);
	
				switch (deviceType) {
				case DeviceTypes.Tablet:
						guiText.font = BigFont;
						guiText.material = BigMaterial;
						break;
				case DeviceTypes.Phone:
						guiText.font = MidFont;
						guiText.material = MidMaterial;
						break;
				}
		}
	
		private void ResetInfo()
		{
				pieceCount = 0;
				piecesPlaced = 0;
				piecesScattered = 0;
				puzzleProgress = 0.0f;
		}
	
		/// <summary>
		/// Takes the level name only to fit the Messenger&lt;string&gt; signature used by
		/// level_charge, then does the same reset as the parameterless overload.
		/// </summary>
		private void ResetInfo(string levelName)
		{
				ResetInfo();
		}
	
		private void IncrementCounter(GameObject piece)
		{
		}
	
		/// <summary>
		/// Copies all four values from the event payload, replacing earlier values rather than
		/// adding to them.
		/// </summary>
		void UpdateInfo(PuzzleInfo puzzleInfo)
		{
				pieceCount = puzzleInfo.pieceCount;
				piecesPlaced = puzzleInfo.piecesPlaced;
				piecesScattered = puzzleInfo.piecesScattered;
				puzzleProgress = puzzleInfo.puzzleProgress;
		}
	
		void OnEnable()
		{
				Messenger<string>.AddListener (RegisteredEvents.level_charge.ToString (), ResetInfo);
				Messenger<GameObject>.AddListener (RegisteredEvents.puzzle_piece_placed.ToString (), IncrementCounter);
				Messenger.AddListener (RegisteredEvents.level_reset.ToString (), ResetInfo);
				Messenger<PuzzleInfo>.AddListener (RegisteredEvents.puzzle_info_update.ToString (), UpdateInfo);
		}
		
		void OnDisable()
		{
				Messenger<string>.RemoveListener (RegisteredEvents.level_charge.ToString (), ResetInfo);
				Messenger<GameObject>.RemoveListener (RegisteredEvents.puzzle_piece_placed.ToString (), IncrementCounter);
				Messenger.RemoveListener (RegisteredEvents.level_reset.ToString (), ResetInfo);
				Messenger<PuzzleInfo>.RemoveListener (RegisteredEvents.puzzle_info_update.ToString (), UpdateInfo);
		}

}
