/*
 * Holds one level's display data, unlock threshold, weight and pixel size. Every constructor with
 * arguments fills the fields through initResource, and the id-only constructor first looks the
 * level up in GameState.ActualGroupLevels.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class GameLevel
{
    public string Id;
	public string Name;
    public string Description;
    public string IconName;
    public string ImageName;
    public bool IsLocked;
    /// <summary>
    /// Experience the current player needs before the level unlocks.
    /// </summary>
    public float Threshold;
    public float Weight;
    public int Width;
    public int Height;

	public GameLevel()
	{
	}

    public GameLevel(string _id)
    {
        
        // First throws InvalidOperationException when no level in the current group has this id.
        GameLevel referTo = GameState.ActualGroupLevels.First(lev => lev.Id == _id);

        initResource(_id, referTo.Name, referTo.Description, referTo.IconName, referTo.ImageName, GameState.ActualPlayer.Experience < referTo.Threshold, referTo.Threshold, referTo.Weight, referTo.Width, referTo.Height);   
    }

	public GameLevel(string _id, string _name, string _desc, string _thumbnailName, string _imageName, bool _looked, float _threshold, float _weight, int _width, int _height)
	{
        initResource(_id, _name, _desc, _thumbnailName, _imageName, _looked, _threshold, _weight, _width, _height);   
	}

    public void initResource(string _id, string _name, string _desc, string _thumbnailName, string _imageName, bool _looked, float _threshold, float _weight, int _width, int _height)
    {
        Id = _id;
        Name = _name;
        Description = _desc;
        IconName = _thumbnailName;
        ImageName = _imageName;
        // The lock is computed here from the current player, e.g. experience 40 against threshold
        // 50 gives true, while experience 50 gives false.
        IsLocked = (GameState.ActualPlayer.Experience < _threshold);
        Threshold = _threshold;
        Weight = _weight;
        Width = _width;
        Height = _height;
    }

    private Vector3 getBase1Dimension(Vector3 targetSize)
    {
        Vector3 dimensions = new Vector3();
        dimensions = new Vector3(1, (float)Width / Height, targetSize.z);
        return dimensions;
    }

 }
