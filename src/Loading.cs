/*
 * Keeps the loading object active while the status is Load_Start. After that it moves the status
 * to the stored scope state and hides itself.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {

	    if (GameState.ActualGameStatus ==  GameStates.Load_Start)
	    {
	        gameObject.SetActiveRecursively(true);
	    }
        else
	    {
	        // Only Difficulty_selection and Playng scopes are promoted. Once the object is hidden
	        // Unity stops calling Update, so this runs once.
	        if (GameState.ScopeGameStatus == GameStates.Difficulty_selection)
	        {
	            GameState.ChangeStatus(GameStates.Difficulty_selection);
	        }
            else if (GameState.ScopeGameStatus == GameStates.Playng)
            {
                GameState.ChangeStatus(GameStates.Playng);
            }

            gameObject.SetActiveRecursively(false);
	    }

	}
}
