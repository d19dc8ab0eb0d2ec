using System;

/// <summary>
/// Names of the game's data files: saved ones are relative to the documents folder, templates are
/// looked up by file name in the templates folder of Resources.
/// </summary>
public static class DataType
{
    // Same file that Player.Save writes.
    public const String player_setting_saved = "player_setting.xml";
    public const String player_setting_template = "player_setting";
    public const String game_info_template = "game_info";

    public static String settings_worlds_template
    {
        get { return GameSettingsManager.GetWorldsDescriptor(); }
    }

    public static String get_world_level_template(String levelSetId)
    {
        return GameSettingsManager.GetWorldDescriptorPath(levelSetId);
    }

    public static String popup_info(String popUpId)
    {
        return GameSettingsManager.GetPopUpGenericInfoFilePath(popUpId);
    }

    public static String get_world_level_credits_info(String levelId)
    {
        return GameSettingsManager.GetPopUpLevelCreditsFilePath(levelId);
    }
}
