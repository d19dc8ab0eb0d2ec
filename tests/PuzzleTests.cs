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
        Assert.StartsWith("03'59''", Text("ICTimer"));
        Assert.StartsWith("03.59.", GameObject.Find("Timer").guiText.text);
        Assert.Equal("0/30[%]", Text("PiecesCounter"));
    }

    [Fact]
    public void ALockedLevelOpensItsPopupInstead()
    {
        AddGameScene();
        string opened = null;
        Messenger<string, bool>.AddListener(RegisteredEvents.open_popup.ToString(), (name, contextual) => opened = name);

        AddLevelItem("002").SendMessage("OnClick");

        Assert.Equal("002", opened);
        Assert.NotEqual(GameStates.Playng, GameState.ActualGameStatus);
    }

    [Fact]
    public void APieceDroppedHomeIsPlacedAndOneDroppedFarIsNot()
    {
        GamePuzzle puzzle = StartLevel();
        GameObject first = Pieces(puzzle).Last();
        GameObject second = Pieces(puzzle)[Pieces(puzzle).Count - 2];

        DragTo(first, Home(first));
        EngineHost.Frame();

        Assert.Equal("1/30[3%]", Text("PiecesCounter"));
        Vector3 zoom = GameObject.Find("ZoomCamera").transform.position;
        Assert.Equal(Home(first).x, zoom.x, 0);
        Assert.Equal(Home(first).y, zoom.y, 0);

        DragTo(second, Home(second) + new Vector2(200, 0));
        EngineHost.Frame();

        Assert.Equal("1/30[3%]", Text("PiecesCounter"));
        Assert.Equal(Home(second).x + 200, second.transform.position.x, 0);
    }

    [Fact]
    public void CompletingALevelAwardsExperienceAndShowsTheSummary()
    {
        GamePuzzle puzzle = StartLevel();
        int completed = 0;
        Messenger<GameLevel, int>.AddListener(RegisteredEvents.level_completed.ToString(), (level, pieces) => completed++);

        PlaceAll(puzzle);

        Assert.Equal(1, completed);
        Assert.Equal(100, GameState.ActualPlayer.Experience);
        Assert.Contains("<string>001</string>", File.ReadAllText(Path.Combine(Documents, DataType.player_setting_saved)));
        Assert.Equal("Hills", Text("Name"));
        Assert.Equal("EASY (30 pieces)", Text("Difficulty"));
        Assert.StartsWith("00'", Text("Time"));

        Press(ActionButtons.pause_restart);
        EngineHost.Frame();
        PlaceAll(puzzle);

        Assert.Equal(2, completed);
        Assert.Equal(108, GameState.ActualPlayer.Experience);
    }

    [Fact]
    public void RestartLaysTheLevelOutAgain()
    {
        GamePuzzle puzzle = StartLevel();
        GameObject piece = Pieces(puzzle).Last();
        DragTo(piece, Home(piece));

        Press(ActionButtons.pause_pause);
        Press(ActionButtons.pause_restart);
        Press(ActionButtons.pause_resume);
        EngineHost.Frames(0.1f);

        Assert.Equal("0/30[%]", Text("PiecesCounter"));
        Assert.Equal(30, Pieces(puzzle).Count);
        Assert.All(Pieces(puzzle), p => Assert.True((p.transform.position - (Vector3)Home(p)).magnitude > 50));
    }
}
