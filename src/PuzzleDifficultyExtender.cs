/*
 * Configures a puzzle for the current difficulty. The static constructor fills the per-device time
 * tables and subscribes to the difficulty-selected message, which advances the game state.
 * LoadDifficultyLevelSettings is an extension method on GamePuzzle that reads
 * GameState.ActualDiffucultyLevelId and picks a base tile count, placement precision and timer by
 * id and device type. It turns the tile count into a grid shaped to the level image's aspect
 * ratio, writes these settings onto the puzzle and broadcasts the timer through set_timer.
 */
using System;
using UnityEngine;

public static class PuzzleDifficultyExtender
{
    public static float[] DifficultyTimeLevelTablet;
    public static float[] DifficultyTimeLevelPhone;
    
    static PuzzleDifficultyExtender()
    {
        // Seconds per difficulty, indexed directly by ids 1 to 3. Id 0 falls to the default branch
        // of selectLevel, so index 0 is not read there. At each level the phone time is longer
        // than the tablet time.
        DifficultyTimeLevelTablet = new float[] { 0f, 239.99f, 389.99f, 779.99f };
        DifficultyTimeLevelPhone = new float[] { 0f, 269.99f, 479.99f, 839.99f };
        
        Messenger<int>.AddListener(RegisteredEvents.game_difficulty_level_selected.ToString(),
                                   setDifficultyLevel);
    }
    
    public static void AutoSetDifficultyLevel()
    {
    }
    
    public static void setDifficultyLevel(int _idDifficultyLevel)
    {
        // The actual status takes the scope status's value before the scope becomes Playng;
        // swapping the two calls would set both to Playng.
        GameState.ChangeStatus(GameState.ScopeGameStatus);
        GameState.ChangeScopeStatus(GameStates.Playng);
    }


    public static void setDifficultyLevel()
    {
        GameState.ChangeStatus(GameState.ScopeGameStatus);
        GameState.ChangeScopeStatus(GameStates.Playng);

    }
    
    public static void LoadDifficultyLevelSettings(this GamePuzzle _puzzle)
    {
        selectLevel(_puzzle);
        
    }
    
    private static void selectLevel(GamePuzzle _puzzle, int _idDifficultyLevel)
    {
        int random = UnityEngine.Random.Range(11, 55);
        switch (_idDifficultyLevel)
        {
            //Easy
            default:
                PuzzleLevelChargeParams(_puzzle, true, true, new Vector2(4, 4), 25, "55", 59.99f);
            break;
            //Medium
            case 1:
                PuzzleLevelChargeParams(_puzzle, true, true, new Vector2(4, 4), 50, "55", 140.99f);
                break;
            //Hard
            case 2:
                PuzzleLevelChargeParams(_puzzle, true, true, new Vector2(10, 10), 25, "55", 59.99f);
                break;
            //extreme
            case 3:
                PuzzleLevelChargeParams(_puzzle, false, true, new Vector2(5, 5), 18, "55", 69.99f);
                break;
            case 4:
                PuzzleLevelChargeParams(_puzzle, true, true, new Vector2(6, 6), 14, "55", 29.99f);
                break;
        }
    }
    
    private static void selectLevel(GamePuzzle _puzzle)
    {
        int random = UnityEngine.Random.Range(11, 55);
        // Per id: the default, including 0, uses 5 tiles, precision 25 and 59.99 s. Id 1 uses 4
        // tiles on a phone or 5 on a tablet, precision 18. Id 2 uses 5 or 6 tiles, precision 25.
        // Id 3 uses 7 or 8 tiles, precision 50. Id 4 uses 7 tiles, precision 14 and 29.99 s. Ids 1
        // to 3 take their time from the device table; for example, id 2 on a phone gives 479.99.
        switch (GameState.ActualDiffucultyLevelId)
        {
            //Easy
            default:
                PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(5, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 25, "55", 59.99f);
                break;
            //Medium
            case 1:
                if (ResourcesManager.GetDeviceType() == DeviceTypes.Phone)
                {
                    PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(4, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 18, "55", DifficultyTimeLevelPhone[GameState.ActualDiffucultyLevelId]);
                }
                else
                {
                    PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(5, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 18, "55", DifficultyTimeLevelTablet[GameState.ActualDiffucultyLevelId]);
                }
                break;
            //Hard
            case 2:
                if (ResourcesManager.GetDeviceType() == DeviceTypes.Phone)
                {
                    PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(5, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 25, "55", DifficultyTimeLevelPhone[GameState.ActualDiffucultyLevelId]);
                }
                else
                {
                    PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(6, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 25, "55", DifficultyTimeLevelTablet[GameState.ActualDiffucultyLevelId]);
                }
                break;
            //extreme
            case 3:
                if (ResourcesManager.GetDeviceType() == DeviceTypes.Phone)
                {
                    PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(7, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 50, "55", DifficultyTimeLevelPhone[GameState.ActualDiffucultyLevelId]);
                }
                else
                {
                    PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(8, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 50, "55", DifficultyTimeLevelTablet[GameState.ActualDiffucultyLevelId]);
                }
                break;
            case 4:
                PuzzleLevelChargeParams(_puzzle, true, true, PuzzleTailNumberCalculator(7, new Vector2(GameState.ActualLevel.Width, GameState.ActualLevel.Height)), 14, "55", 29.99f);
                break;
        }
    }
    
    private static void PuzzleLevelChargeParams(this GamePuzzle _puzzle, Boolean _showLines, Boolean _showImage, Vector2 _size, int _placePrecision, String _topLeftPiece)
    {
        PuzzleLevelChargeParams(_puzzle, _showLines, _showImage, _size, _placePrecision, _topLeftPiece, 0f);
    }
    
    private static void PuzzleLevelChargeParams(this GamePuzzle _puzzle, Boolean _showLines, Boolean _showImage, Vector2 _size, int _placePrecision, String _topLeftPiece, float setTimer)
    {
        // Copies the settings onto the puzzle, then sends the time in seconds to set_timer
        // listeners.
        _puzzle.showLines = _showLines;
        _puzzle.size = _size;
        _puzzle.showImage = _showImage;
        _puzzle.placePrecision = _placePrecision;
        _puzzle.topLeftPiece = _topLeftPiece;
        Messenger<float>.Invoke(RegisteredEvents.set_timer.ToString(), setTimer);
    }
    
    /// <summary>
    /// Turns a base tile count n into an x-by-y grid that follows the image's aspect ratio. A zero
    /// width or height returns n by n. For a landscape image, the short side gets r = height /
    /// width and the long side gets 2 - r, each multiplied by n; a portrait image is the mirror
    /// case. The short-side count is then raised by one, and both counts are rounded.
    /// </summary>
    private static Vector2 PuzzleTailNumberCalculator(int puzzleTiles, Vector2 imageDimension)
    {
        Vector2 puzzleSize = new Vector2((float)puzzleTiles, (float)puzzleTiles);

        if (imageDimension.x == 0 || imageDimension.y == 0)
        {
            return puzzleSize;
        }
        bool widthIsMinDimension = false;
        float partialSize = 0f;
        float maxPartialSize = 0f;
        if (imageDimension.x > imageDimension.y)
        {
            widthIsMinDimension = true;
            maxPartialSize = imageDimension.y / imageDimension.x;
            partialSize = 2 - maxPartialSize;
        }
        else
        {
            widthIsMinDimension = false;
            partialSize = imageDimension.x / imageDimension.y;
            maxPartialSize = 2 - partialSize;
        }
        maxPartialSize *= puzzleTiles;
        partialSize *= puzzleTiles;
        int targetArea = puzzleTiles * puzzleTiles;
        if (widthIsMinDimension)
        {
            // With positive sizes, the right side exceeds the left by partialSize, so the test
            // holds and the short-side count is raised by one.
            if (((maxPartialSize * partialSize) - targetArea) < (((maxPartialSize + 1) * partialSize) - targetArea))
            {
                maxPartialSize++;
            }
        }
        else
        {
            if (((maxPartialSize * partialSize) - targetArea) < ((maxPartialSize * (partialSize + 1)) - targetArea))
            {
                partialSize++;
            }
        }

        
        // Convert.ToInt32 rounds to the nearest integer, with halves going to even. Example: an
        // 800 by 600 image with n = 5 gives r = 0.75, so 3.75 and 6.25. The short side becomes
        // 4.75, and the result is x 6, y 5. A 600 by 800 image gives x 5, y 6.
        puzzleSize = new Vector2(Convert.ToInt32(partialSize), Convert.ToInt32(maxPartialSize));
        return puzzleSize;
    }
}
