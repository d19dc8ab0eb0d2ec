/*
 * Holds the game's global state in static fields. These are the current status, a scope status
 * used as the status to return to, the mode, the difficulty id, the chosen level, the loaded level
 * group, the player and a time value. ChangeStatus broadcasts change_gamestatus on every change,
 * while ChangeScopeStatus changes silently. The static constructor runs on first use, sets the
 * start statuses, a default level and a test player, and subscribes to game_paused.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameState
{
    #region Fielfs

        public static GameStates ActualGameStatus;
        public static GameStates ScopeGameStatus;
        public static GameModes ActualGameMode;

        public static int ActualDiffucultyLevelId;
        public static GameLevel ActualLevel;
        public static List<GameLevel> ActualGroupLevels;
        public static Player ActualPlayer;
        public static float ResolvedTime;

        static GameState()
        {
            ActualGameStatus = GameStates.Game_Start;
            ScopeGameStatus = GameStates.Game_Start;
            ActualDiffucultyLevelId = 1;
            // These calls repeat the assignments above, but ChangeStatus also broadcasts
            // change_gamestatus during type initialisation.
            ChangeStatus(GameStates.Game_Start);
            ChangeScopeStatus(GameStates.Game_Start);
            ActualLevel = new GameLevel();
            ActualPlayer = new Player();
            // load() sets fixed values until saved data replaces the player.
            ActualPlayer.load();  
          
            AddListeners();
        }

    #endregion

    #region Methods

        public static void ChangeStatus(GameStates state)
        {   
            ActualGameStatus = state;
            Messenger.Invoke(RegisteredEvents.change_gamestatus.ToString());
        }

        public static void ChangeScopeStatus(GameStates state)
        {
            ScopeGameStatus = state;
        }   

        private static void AddListeners()
        {
            Messenger.AddListener(RegisteredEvents.game_paused.ToString(), OnPaused);
        }

        private static void OnPaused()
        {
            // Any game_paused message sets the status to Pause_Paused.
            ChangeStatus(GameStates.Pause_Paused);
        }
        
        private static void OnResume()
        {
            if (ActualGameStatus != GameStates.Difficulty_selection)
            {
                ChangeStatus(GameStates.Playng);
                Debug.LogWarning("CHECK!!!");
            }
        }

    #endregion
}
