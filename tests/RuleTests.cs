/*
 * Unit checks of single rules outside any scene. They cover level locking against player
 * experience, and the grid, precision and time limit chosen for the difficulty, picture shape and
 * screen. They also cover the column and row offsets of PositionHelper, resource types from file
 * extensions, and the update check when no local version is known.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void ALevelIsLockedBelowItsThresholdOnly()
    {
        // With experience at 50, a threshold of exactly 50 leaves the level unlocked and a
        // threshold of 50.5 locks it. The two levels also differ in their sixth argument.
        GameState.ActualPlayer.Experience = 50;

        Assert.False(new GameLevel("1", "", "", "", "", true, 50, 0, 0, 0).IsLocked);
        Assert.True(new GameLevel("1", "", "", "", "", false, 50.5f, 0, 0, 0).IsLocked);
    }

    [Fact]
    public void DifficultyGridFollowsThePicturesShapeAndTheDevice()
    {
        GamePuzzle puzzle = Add<GamePuzzle>();
        float time = 0;
        // Captures the time limit the puzzle sends through set_timer.
        Messenger<float>.AddListener(RegisteredEvents.set_timer.ToString(), t => time = t);
        GameState.ActualLevel = new GameLevel { Width = 600, Height = 800 };

        puzzle.LoadDifficultyLevelSettings();
        // A portrait picture, 600 by 800, swaps the 6 by 5 landscape grid to 5 by 6.
        Assert.Equal(new Vector2(5, 6), puzzle.size);
        Assert.Equal(18, puzzle.placePrecision);

        // A 960 by 640 screen gives a 5 by 4 grid for the same difficulty, with a limit of 269.99.
        Screen.width = 960;
        Screen.height = 640;
        GameState.ActualLevel = new GameLevel { Width = 800, Height = 600 };
        puzzle.LoadDifficultyLevelSettings();
        Assert.Equal(new Vector2(5, 4), puzzle.size);
        Assert.Equal(269.99f, time);

        GameState.ActualDiffucultyLevelId = 3;
        puzzle.LoadDifficultyLevelSettings();
        // Difficulty 3 gives 9 by 6 pieces and a precision of 50.
        Assert.Equal(new Vector2(9, 6), puzzle.size);
        Assert.Equal(50, puzzle.placePrecision);
    }

    [Fact]
    public void PositionOffsetsCentreTheColumns()
    {
        // The values fit position minus (count + 1) / 2. For example, 1 of 5 gives 1 - 3 = -2, and
        // 1 of 4 gives 1 - 2.5 = -1.5.
        Assert.Equal(new[] { -2f, -1f, 0f, 1f, 2f }, new[] { 1, 2, 3, 4, 5 }.Select(p => PositionHelper.getXOffsetForPosition(p, 5)));
        Assert.Equal(new[] { -1.5f, -0.5f, 0.5f, 1.5f }, new[] { 1, 2, 3, 4 }.Select(p => PositionHelper.getXOffsetForPosition(p, 4)));
        // The y offset is the row index at 5 per row: positions 1 and 5 are in row 0, and 6 is in
        // row 1.
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { 1, 5, 6 }.Select(p => PositionHelper.getYOffsetForPosition(p, 5)));
    }

    [Fact]
    public void ResourceTypeComesFromTheExtension()
    {
        Assert.Equal(resourceType.entry_point, new GameResource("a/endpoint.ep").Type);
        Assert.Equal(resourceType.package, new GameResource("a/001.pack").Type);
        Assert.Equal(resourceType.world, new GameResource("a/worlds.worlds").Type);
        Assert.Equal(resourceType.update_info, new GameResource("a/dataVersion.upd").Type);
        Assert.Equal(resourceType.info, new GameResource("a/001.info").Type);
        // An unlisted extension such as .png gives unknow.
        Assert.Equal(resourceType.unknow, new GameResource("a/picture.png").Type);
    }

    [Fact]
    public void WithNoLocalVersionAnyRemoteVersionIsNewer()
    {
        DownloadManager manager = new DownloadManager(new DownloadHelper());
        string remote = "file://" + Path.Combine(Assets, "StreamingAssets/worlds/dataVersion.upd");

        // The remote version file is read through a file URL. The test expects the check to report
        // a newer version against the local data version path.
        Assert.True(manager.CheckNewUpdate(remote, GameSettingsManager.GameDataVersionPath));
    }
}
