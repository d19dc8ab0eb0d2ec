/*
 * Looks up levels of the current group by id, loading the group lazily into
 * GameState.ActualGroupLevels, and loads saved level sets by world id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager : IBaseManager
{
    string ActualGroupLevelsId = "001";

    public LevelManager()
    {

    }    

    public GameLevel GetLevelById(string _id)
    {
        if (GameState.ActualGroupLevels == null)
        {
            // The group loads on the first lookup, and later lookups reuse it until the list is
            // cleared elsewhere.
            chargeActualGroupLevels();          
        }
        foreach (GameLevel gameLevel in GameState.ActualGroupLevels)
        {
            if (_id == gameLevel.Id)
            {
                return gameLevel;
            }
        }
		// Returns null when no level in the group has the id.
		return null;
    }

    void chargeActualGroupLevels()
    {
        try
        {
            GameState.ActualGroupLevels = new List<GameLevel>();
            // The new empty list only supplies its type to the loader; the loaded list replaces
            // it.
            GameState.ActualGroupLevels = DataManager.LoadResourceTemplate(DataType.get_world_level_template("Levels_" + ActualGroupLevelsId), GameState.ActualGroupLevels.GetType()) as List<GameLevel>;         
        }
        catch (Exception ex)
        {        
            throw;
        }
    }

    public List<GameLevel> ChargeLevelsetByWorldId(string _levelsetId)
    {
        try
        {
            return DataManager.LoadResourceSaved(DataType.get_world_level_template(_levelsetId), typeof(List<GameLevel>)) as List<GameLevel>;
        }
        catch (Exception ex)
        {         
            throw;
        }
    }
}
