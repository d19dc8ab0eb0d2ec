using UnityEngine;

/// <summary>
/// Emits particles only while the level-completed start or end state holds, and stops them in every
/// other state.
/// </summary>
public class WinnerEmitter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
        if (GameState.ActualGameStatus != GameStates.Level_completed_start && GameState.ActualGameStatus != GameStates.Level_completed_end)
        {
            particleEmitter.emit = false;
        }
        else
        {
            particleEmitter.emit = true;
        }

	}
}
