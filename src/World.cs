/*
 * Describes one world: its texts, unlock threshold, menu layout, level set and download fields.
 * IsLocked is computed on every read, e.g. experience 10 against threshold 20 is locked.
 */
using System.Xml.Serialization;
using UnityEngine;

public class World
{
    public string Id;
    public string Name;
    public string Description;
    public string ImageName;
    public float Threshold;
    public float Weight;
    public Vector2 MenuPosition;
    public int MenuColums;
    public string LevelSetId;

    public DownloadStates downloadState;
    public string downloadUrl;
    public string localPath;

    public bool IsLocked
    {
        get
        {
            return GameState.ActualPlayer.Experience < Threshold;
        }
    }
}
