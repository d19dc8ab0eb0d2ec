/*
 * Debug overlay that rewrites its text every frame. It shows the current game mode, status, scope,
 * level id, difficulty, player experience, screen resolution and device type, one entry per line.
 */
using UnityEngine;

public class LogWindow : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Resolution is in pixels, for example "1024 x 768"; each value is read again every frame.
        guiText.text = "ActualGameMode   : " + GameState.ActualGameMode + System.Environment.NewLine +
                       "ActualGameStatus : " + GameState.ActualGameStatus + System.Environment.NewLine + 
                       "ScopeGameStatus  : " + GameState.ScopeGameStatus + System.Environment.NewLine + 
                       "ActualLevelId    : " + GameState.ActualLevel.Id + System.Environment.NewLine +  
                       "DifficultyLevel  : " + GameState.ActualDiffucultyLevelId + System.Environment.NewLine + 
                       "Player Experience: " + GameState.ActualPlayer.Experience + System.Environment.NewLine + 
                       "Resolution       : " + Screen.width + " x " + Screen.height + System.Environment.NewLine + 
                       "Device Type      : " + ResourcesManager.GetDeviceType().ToString() + System.Environment.NewLine;
    }
}
