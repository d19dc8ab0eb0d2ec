/*
 * Builds the difficulty menu. Start fills the base menu's button list with Easy, Medium and Hard
 * entries, each bound to its ActionButtons value. OnGUI draws the menu only while the actual or
 * the scope game status is Difficulty_selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultyMenu : AutoScaleMenu 
{
    public DifficultyMenu ()
        : base()
    {
    }

    new void Start()
    {
        base.Start();

        MenuTitle = "Select Difficulty";

        buttons = new List<RalvevanGUIMenuItem>();
        buttons.Add(new RalvevanGUIMenuItem("EASY", "Easy", ActionButtons.difficulty_easy));
        buttons.Add(new RalvevanGUIMenuItem("MEDIUM", "Medium", ActionButtons.difficulty_medium));
        buttons.Add(new RalvevanGUIMenuItem("HARD", "Hard", ActionButtons.difficulty_hard));
    }


    public new void OnGUI()
    {
        if (GameState.ActualGameStatus == GameStates.Difficulty_selection || 
            GameState.ScopeGameStatus == GameStates.Difficulty_selection)
        { 
            base.OnGUI();
        }

    }
}
