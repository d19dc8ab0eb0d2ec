/*
 * Lazily loads a single shared GameInfo with a name and version from the game_info_template
 * resource.
 */
using UnityEngine;

public sealed class GameInfo
{
    public string Name { get; set; }
    public string Version { get; set; }

    private GameInfo()
    {
    }

    private static GameInfo _instance;
    private static readonly object _sync = new object();
    public static GameInfo Instance
    {
        get
        {
            // Checked again inside the lock, so concurrent first reads load only once; a null
            // result leaves the next read to try again.
            if (_instance == null)
            {
                lock (_sync)
                {
                    if (_instance == null)
                    {
                        _instance = DataManager.LoadResourceTemplate(DataType.game_info_template, typeof(GameInfo)) as GameInfo;
                    }
                }
            }
            return _instance;
        }
    }
}
