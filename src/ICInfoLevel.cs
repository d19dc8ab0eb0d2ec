/*
 * Shows puzzle progress as placed/total and a percentage in the UILabel on this object, during
 * play and both level-completed states. The numbers come only from messages: puzzle_info_update
 * copies a PuzzleInfo snapshot into the fields, while level_charge and level_reset zero them.
 * FixedUpdate only formats whatever was last received.
 */
using UnityEngine;

public class ICInfoLevel : MonoBehaviour {
	
	int pieceCount, piecesPlaced, piecesScattered;
	float puzzleProgress;
	UILabel InfoLabel;
	// Use this for initialization
	void Start () {
		
		InfoLabel = gameObject.transform.GetComponent<UILabel>();
		if( InfoLabel == null){
			Debug.LogError("Label not found!");
		}
	}
	
	void FixedUpdate () {
		// Outside these three states the label keeps its last text rather than being cleared.
		if(GameState.ActualGameStatus == GameStates.Playng ||
			GameState.ActualGameStatus == GameStates.Level_completed_end ||
			GameState.ActualGameStatus == GameStates.Level_completed_start ){
			// A reset shows "0/0[0%]". Example: 12 of 48 placed at 25 gives "12/48[25%]".
			InfoLabel.text = piecesPlaced + "/"  + pieceCount + "[" + puzzleProgress.ToString("0")+ "%]";
		}
	}
	
	void ResetInfo()
	{
		pieceCount = 0;
		piecesPlaced = 0;
		piecesScattered = 0;
		puzzleProgress = 0;
	}
	
	void ResetInfo(string levelName)
	{
		ResetInfo();
	}
	
	void IncrementCounter(GameObject piece)
	{
	}
	
	void UpdateInfo( PuzzleInfo puzzleInfo )
	{
		pieceCount = puzzleInfo.pieceCount;
		piecesPlaced = puzzleInfo.piecesPlaced;
		piecesScattered = puzzleInfo.piecesScattered;
		puzzleProgress = puzzleInfo.puzzleProgress;
	}
	
	/// <summary>
	/// Listeners exist only while the component is enabled, so a snapshot sent while it is disabled
	/// is missed and the label shows old values until the next one arrives.
	/// </summary>
	void OnEnable()
	{
		Messenger<string>.AddListener(RegisteredEvents.level_charge.ToString(), ResetInfo);
		Messenger<GameObject>.AddListener(RegisteredEvents.puzzle_piece_placed.ToString(), IncrementCounter);		
		Messenger.AddListener(RegisteredEvents.level_reset.ToString(), ResetInfo);
		Messenger<PuzzleInfo>.AddListener(RegisteredEvents.puzzle_info_update.ToString(), UpdateInfo);
	}

	void OnDisable()
	{
		Messenger<string>.RemoveListener(RegisteredEvents.level_charge.ToString(), ResetInfo);
		Messenger<GameObject>.RemoveListener(RegisteredEvents.puzzle_piece_placed.ToString(), IncrementCounter);		
		Messenger.RemoveListener(RegisteredEvents.level_reset.ToString(), ResetInfo);
		Messenger<PuzzleInfo>.RemoveListener(RegisteredEvents.puzzle_info_update.ToString(), UpdateInfo);

	}

}
