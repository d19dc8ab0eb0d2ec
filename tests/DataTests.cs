/*
 * Checks that the first launch installs the bundled content into the documents folder only once,
 * that the player profile comes from a template and is later read back from its saved file, and
 * that template levels are found by id. GameTest gives each test an empty documents folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void FirstLaunchInstallsTheBundledContentOnce()
    {
        Install();

        foreach (string file in new[] { "worlds/worlds.worlds", "worlds/world_001.world", "worlds/world_002.world", "worlds/dataVersion.upd",
                                        "info/error.info", "info/about.info", "001/picture.png", "001/icon.png", "001/001.info", "003/003.info" })
            AssertFile("packages/" + file);
        Assert.Equal("1", File.ReadAllText(Path.Combine(Documents, "packages/worlds/dataVersion.upd")));

        // Deleting one installed file and then running a second Initializer checks that the
        // install does not repeat. The file stays missing, and the second Initializer must test
        // false, which for an engine object means it was destroyed.
        File.Delete(Path.Combine(Documents, "packages/001/icon.png"));
        Initializer second = Add<Initializer>();
        EngineHost.Frame();

        Assert.False(File.Exists(Path.Combine(Documents, "packages/001/icon.png")));
        Assert.False(second);
    }

    [Fact]
    public void PlayerProfileComesFromTheTemplateThenFromTheSavedFile()
    {
        AddGameManager();
        Assert.Equal(0, GameState.ActualPlayer.Experience);
        AssertFile(DataType.player_setting_saved);

        GameState.ActualPlayer.AddExperience(42);
        GameState.ActualPlayer.AddLevelCompleted(new GameLevel { Id = "001" });
        GameState.ActualPlayer.Save();
        // A blank Player is set before the second AddGameManager, so the experience of 42 and the
        // completed list can only come from the saved file.
        GameState.ActualPlayer = new Player();
        AddGameManager();

        Assert.Equal(42, GameState.ActualPlayer.Experience);
        Assert.Equal(new List<string> { "001" }, GameState.ActualPlayer.CompletedLevelsId);

        Player fixedValues = new Player();
        fixedValues.load();
        fixedValues.AddLevelCompleted(new GameLevel { Id = "001" });
        Assert.Equal(new List<string> { "001" }, fixedValues.CompletedLevelsId);
    }

    [Fact]
    public void LevelManagerFindsTemplateLevelsById()
    {
        LevelManager levels = new LevelManager();

        // The template's level 002 is 600 wide. An unknown id gives null instead of throwing.
        Assert.Equal(600, levels.GetLevelById("002").Width);
        Assert.Null(levels.GetLevelById("999"));
    }
}
