/*
 * Starts levels through the test base and checks the puzzle itself. It covers the grid and
 * countdown a level starts with, how the pieces split the picture, and snapping within the
 * placement precision with its counters, sound and zoom. It also covers experience and the summary
 * on completion, and what Back to menu and Restart reset. Home gives the point a piece snaps to
 * and Pieces the current piece list. DragTo and PlaceAll move pieces to their homes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
    [Fact]
    public void AnUnlockedLevelStartsWithTheDifficultysGridAndCountdown()
    {
        GamePuzzle puzzle = StartLevel();

        Assert.Equal(GameStates.Playng, GameState.ActualGameStatus);
        Assert.Equal("001", GameState.ActualLevel.Id);
        // 800 by 600 at easy on a tablet: 6 by 5 pieces, 240 seconds.
        Assert.Equal(new Vector2(6, 5), puzzle.size);
        Assert.Equal(30, Pieces(puzzle).Count);
        Assert.StartsWith("03'59''", Text("Timer"));
        // Pieces reads placed over total with a percentage. Experience starts at 0.
        Assert.Equal("0/30[0%]", Text("Pieces"));
        Assert.Equal("Exp. 0", Text("Experience"));
    }

    /// <summary>The pieces keep the picture's layout: the one homed further right or up shows a part further right or up.</summary>
    [Fact]
    public void EachPieceShowsItsOwnPartOfThePicture()
    {
        GamePuzzle puzzle = StartLevel();
        byte[] picture = File.ReadAllBytes(Path.Combine(Documents, "packages/001/picture.png"));
        List<UITexture> parts = Pieces(puzzle).Select(p => p.GetComponent<UITexture>()).ToList();

        // Every piece carries the whole picture, byte for byte after re-encoding to PNG, and shows
        // its own part through uvRect.
        Assert.All(parts, part => Assert.Equal(picture, ((Texture2D)part.mainTexture).EncodeToPNG()));
        // Each part spans one of 6 columns and one of 5 rows.
        Assert.All(parts, part => Assert.Equal(new Vector2(1f / 6, 1f / 5), new Vector2(part.uvRect.width, part.uvRect.height)));
        // Sorting by home position and by uv position must give the same order, so the rows and
        // columns of the homes match those of the picture.
        Assert.Equal(parts.OrderBy(part => Home(part.gameObject).y).ThenBy(part => Home(part.gameObject).x),
                     parts.OrderBy(part => part.uvRect.y).ThenBy(part => part.uvRect.x));
        // There are 30 distinct rectangles, so no two pieces show the same part.
        Assert.Equal(30, parts.Select(part => part.uvRect).Distinct().Count());
    }

    /// <summary>
    /// Placing a piece counts it on both counters, plays its sound and moves the zoom view to it.
    /// At easy the snap reaches 18 per cent of a piece's width.
    /// </summary>
    [Fact]
    public void APieceSnapsWithinThePrecisionOnly()
    {
        ToLevelSelection("Play");
        UILabel older = Add<UILabel>("OlderCounter");
        older.gameObject.AddComponent<PiecesCounter>();
        Run("click Level 1(Clone)");
        GamePuzzle puzzle = UnityEngine.Object.FindObjectOfType(typeof(GamePuzzle)) as GamePuzzle;
        SoundManager sound = GameObject.FindWithTag("SoundManager").GetComponent<SoundManager>();
        GameObject first = Pieces(puzzle).Last();
        GameObject second = Pieces(puzzle)[Pieces(puzzle).Count - 2];
        // reach is 18 per cent of the piece's x scale. For a piece 100 wide it is 18, so a drop
        // 17.1 from home snaps and a drop 18.9 away does not.
        float reach = first.transform.localScale.x * 18 / 100;

        DragTo(first, Home(first) + new Vector2(reach * 0.95f, 0));

        Assert.Equal(Home(first).x, first.transform.position.x);
        // 1 of 30 is 3.3 per cent, shown as 3.
        Assert.Equal("1/30[3%]", Text("Pieces"));
        Assert.Equal("1/30[3%]", older.text);
        Assert.Equal(new[] { sound.PiecePlacedClip }, sound.audio.oneShotsPlayed);
        Vector3 zoom = GameObject.Find("ZoomCamera").transform.position;
        // The zoom view only has to land within one reach to the right of the home, and at its
        // height to the nearest unit.
        Assert.InRange(zoom.x, Home(first).x, Home(first).x + reach);
        Assert.Equal(Home(first).y, zoom.y, 0);

        DragTo(second, Home(second) + new Vector2(reach * 1.05f, 0));

        // The second piece, dropped just outside the reach, stays where it was put, and the
        // counter stays at 1.
        Assert.Equal("1/30[3%]", Text("Pieces"));
        Assert.NotEqual(Home(second).x, second.transform.position.x);
    }

    /// <summary>
    /// The first clear in Play gives the level's full weight, a second one the free-play rate; the
    /// summary's time leaves the pause out.
    /// </summary>
    [Fact]
    public void CompletingALevelAwardsExperienceAndShowsTheSummary()
    {
        GamePuzzle puzzle = StartLevel();
        Run("click Pause");
        // The level spends 30 frames in the pause. ResolvedTime under 15 and a LevelTime of 00'1x
        // show that those frames are not counted.
        EngineHost.Frames(30);
        Run("click Resume");

        PlaceAll(puzzle);

        Assert.Equal(GameStates.Level_completed_start, GameState.ActualGameStatus);
        Assert.True(Shown("MenuNextLevel"));
        Assert.Equal("Win", GameObject.Find("Message").guiTexture.texture.name);
        // The first clear in Play gives 100, and the saved player file lists 001.
        Assert.Equal(100, GameState.ActualPlayer.Experience);
        Assert.Contains("<string>001</string>", File.ReadAllText(Path.Combine(Documents, DataType.player_setting_saved)));
        Assert.Equal("Hills", Text("LevelName"));
        Assert.Equal("EASY (30 pieces)", Text("LevelDifficulty"));
        Assert.True(GameState.ResolvedTime < 15, GameState.ResolvedTime.ToString());
        Assert.StartsWith("00'1", Text("LevelTime"));
        Assert.Equal("30/30[100%]", Text("Pieces"));
        Assert.Equal("Exp. 100", GameObject.Find("ExpCounter").guiText.text);

        Run("click Next Level");
        Run("click Level 1(Clone)");
        Assert.Equal("Exp. 100", Text("Experience"));
        PlaceAll(puzzle);

        // 108 is 100 plus 8, the same 8 the Training test expects for one clear.
        Assert.Equal(108, GameState.ActualPlayer.Experience);
    }

    [Fact]
    public void ALevelCompletedInTrainingAwardsTheFreePlayRate()
    {
        PlaceAll(StartLevel("Training"));

        Assert.Equal(8, GameState.ActualPlayer.Experience);
    }

    /// <summary>Level 001 with its top piece placed, then paused.</summary>
    private static GamePuzzle placeOneAndPause()
    {
        GamePuzzle puzzle = StartLevel();
        GameObject piece = Pieces(puzzle).Last();
        // Dropping the piece exactly on its home places it, so the counter holds 1 before the
        // pause.
        DragTo(piece, Home(piece));
        Run("click Pause");
        return puzzle;
    }

    [Fact]
    public void BackToTheMenuClearsTheInGameCounter()
    {
        placeOneAndPause();
        Run("click Main Menu");
        // Back in play without a level, the counter has no pieces and reads 0/0.
        GameState.ChangeStatus(GameStates.Playng);
        EngineHost.Frame();

        Assert.Equal("0/0[0%]", Text("Pieces"));
    }

    [Fact]
    public void RestartLaysTheLevelOutAgain()
    {
        GamePuzzle puzzle = placeOneAndPause();
        Run("click Restart");
        Run("click Resume");

        Assert.Equal("0/30[0%]", Text("Pieces"));
        Assert.Equal(30, Pieces(puzzle).Count);
        // After Restart every piece lies more than 50 from its home, and the counter is back to 0.
        Assert.All(Pieces(puzzle), p => Assert.True((p.transform.position - (Vector3)Home(p)).magnitude > 50));
    }
}
