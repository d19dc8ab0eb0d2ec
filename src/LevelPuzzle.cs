using UnityEngine;

/// <summary>
/// The inherited base constructor raises level_pre_charge whenever one is created, as in
/// GameManager.Start.
/// </summary>
public class LevelPuzzle : LevelBase {

    // Use this for initialization
    public LevelPuzzle() {
        
    }
	
    

}
