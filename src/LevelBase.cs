/*
 * Base for level types; every construction, subclasses included, broadcasts level_pre_charge
 * through the overridable OnLevelPreCharge.
 */
using UnityEngine;


public abstract class LevelBase
{
    public string Name;
    public string Description;
    public string ThumbnailName;
    public string LevelType;
    public object LoadingElement;
    public LevelBase NextLevel;
    public object GameOverElement;
    public GameObject GameElement;

    // Use this for initialization
    public LevelBase()
    {
        AddListeners();
        // As a virtual call, an override runs here before the subclass constructor body.
        OnLevelPreCharge();
    }

    void AddListeners()
    {

    }

    public virtual void OnLevelPreCharge()
    {
        Messenger.Invoke(LevelEvents.level_pre_charge.ToString());
    }

    public virtual void OnLevelCharge()
    {
		
    }
}
