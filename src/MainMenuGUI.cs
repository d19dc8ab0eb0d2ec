/*
 * Builds the main menu. Start fills the base menu's buttons with Play, bound to the time-attack
 * action, and Training, bound to the standard action. OnGUI draws the menu while the actual status
 * is Game_Start or the scope status is Main_Menu_Selection.
 */
using UnityEngine;
using System.Collections.Generic;


public class MainMenuGUI : AutoScaleMenu 
{
    public MainMenuGUI()
        : base()
    {
    }

    public new void Start()
    {
        base.Start();
        buttons = new List<RalvevanGUIMenuItem>();
        buttons.Add(new RalvevanGUIMenuItem("Play", "Play", ActionButtons.mainmenu_play_timeattack));
        buttons.Add(new RalvevanGUIMenuItem("Training", "Training", ActionButtons.mainmenu_play_standard));
    }

    public new void OnGUI()
    {
        if (GameState.ActualGameStatus == GameStates.Game_Start || 
            GameState.ScopeGameStatus == GameStates.Main_Menu_Selection )
        { 
            base.OnGUI();
        }
    }
}
