/*
 * Holds a player's name, experience and completed level ids, with test defaults from load() and a
 * Save that serializes the object to a fixed file name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player
{
    #region Field

        const string playerSettingFileName = "player_setting.xml";

        public string Name { get; set; }
        public float Experience { get; set; }       
        public List<string> CompletedLevelsId { get; set; }  

    #endregion

    #region Methods

        public void load()
        {
            testload();
        }

        private void testload()
        {
            Name = "Test Player";
            Experience = 1;
            CompletedLevelsId = new List<string>();
        }

        public void AddLevelCompleted(GameLevel level)
        {
            // CompletedLevelsId must be set first, by load() or by deserialization; duplicates are
            // not checked here.
            CompletedLevelsId.Add(level.Id);
        }

        public float AddExperience(float exp)
        {
            Experience += exp;
            // Returns the amount added, not the new total.
            return exp;
        }    

        public void Save()
        {
            // The fixed file name is DataType.player_setting_saved, the file GameManager loads.
            DataManager.serializeObjectToFile(this, playerSettingFileName);
        }

    #endregion
}
