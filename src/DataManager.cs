/*
 * Every read, write, existence check and folder operation on saved files goes through
 * pathForDocumentsFile, so all of them share the documents folder as their root. Templates instead
 * come from Resources as text. An object written by serializeObjectToFile can be read back by
 * LoadResourceSaved when given the same type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Files of the game: saved data in the documents folder (a rooted path stays as it is) and XML
/// templates in Resources. A missing file throws.
/// </summary>
public static class DataManager
{
    public static String PersistentDataPath {
        get { return Application.persistentDataPath; }
    }

    public static String PersistentDataPathCombined {
        // The levels folder inside the documents folder.
        get { return pathForDocumentsFile(GameSettingsManager.LevelsPath); }
    }

    public static String AppPathFile {
        get { return Application.dataPath; }
    }

    public static String BasePath {
        // The trailing separator lets a relative name be appended by plain string concatenation.
        get { return Application.persistentDataPath + Path.DirectorySeparatorChar; }
    }

    public static String pathForDocumentsFile()
    {
        return Application.persistentDataPath;
    }

    public static String pathForDocumentsFile(String fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static bool FileSavedExist(String fileName)
    {
        return File.Exists(pathForDocumentsFile(fileName));
    }

    public static bool DirSavedExist(String dirName)
    {
        return Directory.Exists(pathForDocumentsFile(dirName));
    }

    public static void DirCreate(String dirName)
    {
        Directory.CreateDirectory(pathForDocumentsFile(dirName));
    }

    public static void DirDelete(String dirName)
    {
        // The delete is recursive, so the folder goes with everything inside it.
        Directory.Delete(pathForDocumentsFile(dirName), true);
    }

    public static String readStringFromFile(String fileName)
    {
        return File.ReadAllText(pathForDocumentsFile(fileName));
    }

    public static object LoadResourceSaved(String fileName, Type type)
    {
        using (FileStream stream = File.OpenRead(pathForDocumentsFile(fileName)))
        {
            return new XmlSerializer(type).Deserialize(stream);
        }
    }

    public static void serializeObjectToFile(object obj, String fileName)
    {
        String path = pathForDocumentsFile(fileName);
        // Parent folders are created first; for "levels/set1/info.xml" this makes levels/set1. The
        // StreamWriter replaces any existing file.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (StreamWriter writer = new StreamWriter(path))
        {
            new XmlSerializer(obj.GetType()).Serialize(writer, obj);
        }
    }

    /// <summary>
    /// Templates are TextAssets named by the file name without its extension.
    /// </summary>
    public static object LoadResourceTemplate(String fileName, Type type)
    {
        // Resources names carry no extension, so "player_setting.xml" is looked up as the
        // templates folder plus "/player_setting".
        String templateName = GameSettingsManager.TemaplatePath + "/" + Path.GetFileNameWithoutExtension(fileName);
        TextAsset template = Resources.Load(templateName) as TextAsset;
        if (template == null)
            throw new FileNotFoundException("Template not found: " + templateName);

        using (StringReader reader = new StringReader(template.text))
        {
            return new XmlSerializer(type).Deserialize(reader);
        }
    }

    public static Texture2D ReadTextureFromFile(String path)
    {
        // The 2 by 2 size is only a start: LoadImage resizes the texture to the image it reads.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        return texture;
    }
}
