/*
 * Holds a popup's id, name, description and list of text items. The constructors that take a
 * filename load a saved InfoContent through DataManager and copy its fields into this one. Which
 * resource path is used depends on the data type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class InfoContent
{
    //id
    private string id;

    //contents
    private string name;
    private string description;

    List<ContentText> contents;

    #region Public Properties
    public string ID
    {
        get { return id; }
        set { id = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    /// <summary>
    /// Copied by reference from the loaded object, so both share one list.
    /// </summary>
    public List<ContentText> Contents
    {
        get { return contents; }
        set { contents = value; }
    }
    #endregion Public Properties

    public InfoContent()
    {
    }

    public InfoContent(string filename)
    {
        loadContent(filename, DataTypeEnum.popup_info);
    }

    public InfoContent(string filename, DataTypeEnum dataType)
    {
        loadContent(filename, dataType);
    }


    /// <summary>
    /// popup_info and selection_level_info read the same path. Any other type loads nothing and
    /// leaves every field null.
    /// </summary>
    private void loadContent(string filename, DataTypeEnum dataType)
    {
        switch (dataType)
        {
            case DataTypeEnum.popup_info:
            case DataTypeEnum.selection_level_info:
                // A loaded object of another type makes the cast throw, and a null result makes
                // chargeData fail on its first read.
                chargeData((InfoContent)DataManager.LoadResourceSaved(DataType.popup_info(filename), this.GetType()));
                break;
            case DataTypeEnum.world_level_credits_info:
                chargeData((InfoContent)DataManager.LoadResourceSaved(DataType.get_world_level_credits_info(filename), this.GetType()));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The id is not copied, so a loaded object's ID stays whatever it was before loading.
    /// </summary>
    private void chargeData(InfoContent infoContent)
    {
        name = infoContent.name;
        description = infoContent.description;
        contents = infoContent.contents;
    }

    /// <summary>
    /// Fills placeholder values and a list with a single text item.
    /// </summary>
    public void createTemplate(string fileName)
    {
        name = "Template name";
        description = "Template Description";
        contents = new List<ContentText>();
        contents.Add(new ContentText("Questo è un contenuto template di testo."));
    }
}
