/*
 * Keeps puzzle progress from puzzle_info_update events and prints it into a UILabel on the same
 * object. The counters reset on level_charge and level_reset. The label is rewritten each fixed
 * step only while playing or in the two level-completed states, so at other times it keeps its
 * last text.
 */
using UnityEngine;

public class PiecesCounter : MonoBehaviour
{
		private int pieceCount;
		private int piecesPlaced;
		private int piecesScattered;
		private float puzzleProgress;

		private UILabel InfoLabel;
		
		// Use this for initialization
		void Start ()
		{
				InfoLabel = gameObject.transform.GetComponent<UILabel>();
				// A missing label is only logged; FixedUpdate would then fail when it writes
				// InfoLabel.text.
				if (InfoLabel == null) {
					Debug.LogError("Label not found!");
				}
		}
		
		// Update is called once per frame
		void FixedUpdate ()
		{
				if (GameState.ActualGameStatus == GameStates.Playng ||
					GameState.ActualGameStatus == GameStates.Level_completed_end || 
					GameState.ActualGameStatus == GameStates.Level_completed_start) 
				{
					// For 12 of 48 pieces at progress 25.0 this prints "12/48[25%]"; the "#"
					// format prints no digit for 0, giving "0/48[%]".
					InfoLabel.text = string.Format ("{0}/{1}[{2}%]", piecesPlaced.ToString (), pieceCount.ToString (), puzzleProgress.ToString ("#"));
				}
		}

		private void ResetInfo ()
		{
				pieceCount = 0;
				piecesPlaced = 0;
				piecesScattered = 0;
				puzzleProgress = 0.0f;
		}

		/// <summary>
		/// Adapter for the Messenger&lt;string&gt; signature of level_charge.
		/// </summary>
		private void ResetInfo (string levelName)
		{
				ResetInfo ();
		}

		private void IncrementCounter (GameObject piece)
		{
		}

		void UpdateInfo (PuzzleInfo puzzleInfo)
		{
				pieceCount = puzzleInfo.pieceCount;
				piecesPlaced = puzzleInfo.piecesPlaced;
				piecesScattered = puzzleInfo.piecesScattered;
				puzzleProgress = puzzleInfo.puzzleProgress;
		}

		void OnEnable ()
		{
				Messenger<string>.AddListener (RegisteredEvents.level_charge.ToString (), ResetInfo);
				Messenger<GameObject>.AddListener (RegisteredEvents.puzzle_piece_placed.ToString (), IncrementCounter);
				Messenger.AddListener (RegisteredEvents.level_reset.ToString (), ResetInfo);
				Messenger<PuzzleInfo>.AddListener (RegisteredEvents.puzzle_info_update.ToString (), UpdateInfo);
		}
		void OnDisable ()
		{
				Messenger<string>.RemoveListener (RegisteredEvents.level_charge.ToString (), ResetInfo);
				Messenger<GameObject>.RemoveListener (RegisteredEvents.puzzle_piece_placed.ToString (), IncrementCounter);
				Messenger.RemoveListener (RegisteredEvents.level_reset.ToString (), ResetInfo);
				Messenger<PuzzleInfo>.RemoveListener (RegisteredEvents.puzzle_info_update.ToString (), UpdateInfo);
		}

}
