using UnityEngine;

public sealed class GameInfo
{
    public string Name { get; set; }
    public string Version { get; set; }

    /// <summary>
    /// The constructor assigns _instance itself to the loaded template, but the getter then
    /// overwrites _instance with this new, empty object.
    /// </summary>
    private GameInfo()
    {
        _instance = DataManager.LoadResourceTemplate(DataType.game_info_template, this.GetType()) as GameInfo;
    }

    private static GameInfo _instance;
    private static readonly object _sync = new object();
    public static GameInfo Instance
    {
        get
        {
            // Double-checked lock, so concurrent first calls create only one instance.
            if (_instance == null)
            {
                lock (_sync)
                {
                    if (_instance == null)
                    {
                        _instance = new GameInfo();
                    }
                }
            }
            return _instance;
        }
    }
}
