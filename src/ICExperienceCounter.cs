/*
 * Shows the current player's experience in the UILabel on this object, refreshing every physics
 * step while the game state equals ActiveStateUpdate (Playng by default). While enabled, it also
 * listens for level charge, reset, piece-placed and info-update messages. It copies the latest
 * PuzzleInfo counts into its fields and zeroes them on a charge or reset.
 */
using UnityEngine;

public class ICExperienceCounter : MonoBehaviour {
	
	int pieceCount, piecesPlaced, piecesScattered;
	float puzzleProgress;
	UILabel InfoLabel;
	public GameStates ActiveStateUpdate = GameStates.Playng;
	// Use this for initialization
	void Start () {
		
		InfoLabel = gameObject.transform.GetComponent<UILabel>();
		if( InfoLabel == null){
			Debug.LogError("Label not found!");
		}
	}
	
	void FixedUpdate () {
		
		if(GameState.ActualGameStatus == ActiveStateUpdate ){
			InfoLabel.text = "Exp. " + GameState.ActualPlayer.Experience;
		}
	}
	
	void ResetInfo()
	{
		pieceCount = 0;
		piecesPlaced = 0;
		piecesScattered = 0;
		puzzleProgress = 0;
	}
	
	/// <summary>
	/// Adapter with the string signature the level_charge channel needs; the level name is ignored.
	/// </summary>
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
	/// Each subscription here is matched by a removal in OnDisable, so a disabled counter receives
	/// no messages.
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
