/// <summary>
/// Declares the game's enumerations: button actions, content and data kinds, device types, download
/// states, social post types, game modes and states, event names, timer kinds and resource types.
/// No member sets an explicit value, so each enum numbers its members from zero in declaration
/// order. Reordering or inserting members therefore changes the integer behind any stored or cast
/// value.
/// </summary>
public enum ActionButtons
{
    game_quit,
    pause_pause,
    pause_resume,
    pause_restart,
    pause_back_to_mainmenu,
    pause_next_level,
    difficulty_easy,
    difficulty_medium,
    difficulty_hard,
    mainmenu_play_standard,
    mainmenu_play_timeattack,
    popup_close,
    level,
    download,
    download_start,
    sound_switch,
    select_levelgroup_change,
    select_level_selected,
    social_link_fb,
    social_link_tw,
    social_link_gplus,
    social_FB_post,
    social_TW_post,
    open_ext_link,
}

public enum ContentType
{
    text,
    image,
}

public enum DataTypeEnum
{
    popup_info,
    world_level_credits_info,
    selection_level_info,
}

public enum DeviceTypes
{
    /// <summary>
    /// Undefined is value zero, so it is the default before a device type is assigned.
    /// </summary>
    Undefined,
    Tablet,
    Phone,
}

public enum DownloadStates
{
    downloadable,
    not_downloadable,
    downloaded,
}

public enum FBPostTypes
{
    nomal,
    with_link,
    with_image,
}

public enum GameModes
{
    /// <summary>
    /// Undefinded is the zero value, so an unassigned GameModes field or default(GameModes) holds
    /// it.
    /// </summary>
    Undefinded,
    Main_Menu,
    Game_Standard,
    Game_TimeAttack,
    Credits,
    HiScore,
}

public enum GameStates
{
    /// <summary>
    /// Null is the zero value and so the default for any GameStates field not yet set.
    /// </summary>
    Null,
    Game_Start,
    Load_Start,
    Load_Loaded,
    Playng,
    Pause_Start,
    Pause_Paused,
    Resume_Start,
    Resume_Resumed,
    Difficulty_selection,
    Difficulty_selected,
    Level_selection,
    Level_selected,
    Level_completed_start,
    Level_completed_end,
    GameOver_Start,
    GameOver_End,
    GoTo_Next_Level,
    Main_Menu_Selection,
    Main_Menu_Selected,
    Game_Mode_Selection,
    Game_Mode_Selected,
    Pop_Up_Info,
    Update_level,
}

public enum LevelEvents
{
    level_pre_charge,
    level_charge,
}

public enum RegisteredEvents
{
    level_reset,
    level_charge,
    level_completed,
    puzzle_piece_placed,
    puzzle_piece_catched,
    puzzle_piece_released,
    puzzle_info_update,
    game_paused,
    game_resume,
    game_start_menu,
    game_start_level,
    game_start_type_standard,
    game_start_type_timeattack,
    game_difficulty_set,
    game_difficulty_level_selected,
    game_limitover,
    game_goto_next_level,
    open_popup,
    close_popup,
    GUI_button_pressed,
    set_timer,
    alert_message,
    player_no_collision_touch,
    camera_reset,
    camera_moving,
    sound_switch,
    download_process_start,
    download_element_start,
    donwload_package_start,
    donwload_package_end,
    download_element_end,
    download_process_end,
    change_gamestatus,
    level_select_change_group,
}

public enum RegisteredLevelEvents
{
    next_level,
    game_over,
}

public enum TWPostTypes
{
    nomal,
    with_image,
}

/// <summary>
/// TimerTypes and UITimerTypes list the same names in the same order, so a cast between them keeps
/// the matching member.
/// </summary>
public enum TimerTypes
{
    Unsetted,
    Timer,
    CountDown,
}

public enum UITimerTypes
{
    Unsetted,
    Timer,
    CountDown,
}

/// <summary>
/// Inactive, as value zero, is the status of a default-initialized field.
/// </summary>
public enum downloadProcessStatus
{
    Inactive,
    Started,
    Completed,
    InError,
}

public enum resourceType
{
    /// <summary>
    /// unknow is value zero and so the default resourceType.
    /// </summary>
    unknow,
    text,
    image,
    thumbnail,
    update_info,
    entry_point,
    package,
    package_info,
    world,
    info,
    credits,
}
