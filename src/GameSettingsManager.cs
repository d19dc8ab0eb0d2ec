/*
 * Static store of the relative folder names and remote addresses used for game content, plus
 * helpers that combine them into level, world, popup and credits paths. Most helpers return paths
 * relative to the documents directory; the image, icon and full-path helpers prefix
 * DataManager.pathForDocumentsFile(). Every value has a public setter, but derived fields are
 * computed once when the type initialises. Changing LevelsPath later therefore does not move
 * WorldsPath, WorldPath, LevelCreditsPath or PopupInfoPath.
 */
using System;
using System.IO;
using UnityEngine;


public static class GameSettingsManager {

    private static String gameVersion = "1.0.4.0";
    /// <summary>
    /// Must be declared before the fields built from it: static initialisers run in text order, and
    /// Path.Combine with a null first part would make the type initialiser throw.
    /// </summary>
    private static String levelsPath = "packages";

    // Worlds path
    private static String worldsPath = Path.Combine(levelsPath, "worlds");
    /// <summary>
    /// Built from worldsPath, for example packages/worlds/dataVersion.upd with '/' separators.
    /// </summary>
    private static String gameDataVersionPath = worldsPath + Path.DirectorySeparatorChar + "dataVersion.upd";
	
    private static String templatePath = "Templates";
    private static String levelImagesPath = "PuzzleImages";
    private static String levelThumbImagesPath = levelImagesPath;
    private static String worldPath = levelsPath;

    // Popup
    private static String levelCreditsPath=levelsPath;
    private static String popupInfoPath=Path.Combine(levelsPath,"info");
    private static String initResourcesPath = "/Jigsaw/Resources/PuzzleImages/initcontent";
    /// <summary>
    /// Starts with a separator because DownloadManager appends it directly to streamAssetsPath.
    /// </summary>
    private static String entryPointLocalFile="/endpoint.ep";

    private static String gameDataVersion_RemotePath = "http://downloads.example/test/updateVersion";
    private static String entryPoint_RemotePath = "http://downloads.example/test/endpoint.ep";

    //GET & SET 
    public static String GameVersion {
        get { return gameVersion; }
        set { gameVersion = value; }
    }

    public static String LevelsPath {
        get { return levelsPath; }
        set { levelsPath = value; }
    }

    public static String WorldsPath {
        get { return worldsPath; }
        set { worldsPath = value; }
    }

    public static String GameDataVersionPath {
        get { return gameDataVersionPath; }
        set { gameDataVersionPath = value; }
    }

    public static String TemaplatePath {
        get { return templatePath; }
        set { templatePath = value; }
    }

    public static String LevelImagesPath {
        get { return levelImagesPath; }
        set { levelImagesPath = value; }
    }

    public static String LevelThumbImagesPath {
        get { return levelThumbImagesPath; }
        set { levelThumbImagesPath = value; }
    }

    public static String WorldPath {
        get { return worldPath; }
        set { worldPath = value; }
    }

    public static String LevelCreditsPath {
        get { return levelCreditsPath; }
        set { levelCreditsPath = value; }
    }

    public static String PopupInfoPath {
        get { return popupInfoPath; }
        set { popupInfoPath = value; }
    }

    public static String InitResourcesPath {
        get { return initResourcesPath; }
        set { initResourcesPath = value; }
    }
    public static String EntryPointLocalFile {
        get { return entryPointLocalFile; }
        set { entryPointLocalFile = value; }
    }
    
    public static String GameDataVersion_RemotePath {
        get { return gameDataVersion_RemotePath; }
        set { gameDataVersion_RemotePath = value; }
    }

    public static String EntryPoint_RemotePath {
        get { return entryPoint_RemotePath; }
        set { entryPoint_RemotePath = value; }
    }

    #region Methods
    public static String GetWorldPath(String levelId) {
        return Path.Combine(worldsPath, levelId);
    }

    /// <summary>
    /// For example, level id w1 gives packages/worlds/w1.world.
    /// </summary>
    public static String GetWorldDescriptorPath(String levelId) {
        return GetWorldPath(levelId) + ".world";
    }

    public static String GetLevelPath(String levelId) {
        return Path.Combine(levelsPath, levelId);
    }

    public static string GetPopUpInfoPath() {
        return popupInfoPath;
    }

    public static string GetPopUpGenericInfoFilePath(String PopUpId) {
        // For example, id help gives packages/info/help.info.
        return Path.Combine(GetPopUpInfoPath(), PopUpId + ".info");
    }

    public static string GetPopUpLevelCreditsFilePath(String levelId) {
        // Points inside the level's own folder: id l1 gives packages/l1/l1.info.
        return Path.Combine(GetLevelPath(levelId), levelId + ".info");
    }

    public static String GetLevelCreditPath(String levelId) {
        return Path.Combine(levelCreditsPath, levelId);
    }

    public static String GetLevelCreditFilePath(String levelId) {
        // levelCreditsPath starts equal to levelsPath, so id l1 gives packages/l1/l1.credits.
        return Path.Combine(GetLevelCreditPath(levelId), levelId + ".credits");
    }

    public static String GetLevelImagePath(GameLevel gameLevel) {
        // Absolute path: the documents directory, then packages, the level Id and ImageName.
        return Path.Combine(DataManager.pathForDocumentsFile(),Path.Combine(GetLevelPath(gameLevel.Id), gameLevel.ImageName));
    }

    public static String GetLevelIconPath(GameLevel gameLevel) {
        return Path.Combine(DataManager.pathForDocumentsFile(), Path.Combine(GetLevelPath(gameLevel.Id), gameLevel.IconName));
    }

    public static String GetWorldsDescriptor() {
        // Gives packages/worlds/worlds.worlds unless WorldsPath has been reassigned.
        return worldsPath + Path.DirectorySeparatorChar + "worlds.worlds";
    }

    /// <summary>
    /// Same result as GetLevelPath; DownloadManager uses it as the folder for saved files.
    /// </summary>
    public static String GetRelativeLocalLevelDir(String levelName) {
        return GameSettingsManager.GetLevelPath(levelName);
    }

    /// <summary>
    /// Absolute form of GetLevelPath; DownloadManager uses it to log, check and create package
    /// folders.
    /// </summary>
    public static String GetFullPathLocalLevelDir(String levelName) {
        return Path.Combine(DataManager.pathForDocumentsFile(), GameSettingsManager.GetLevelPath(levelName));
    }

    public static String GetFullPathLocalLevelDir() {
        return Path.Combine(DataManager.pathForDocumentsFile(), LevelsPath);
    }
    #endregion
}
