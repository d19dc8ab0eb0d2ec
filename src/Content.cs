using UnityEngine;

/// <summary>
/// A row of a popup's content list: its kind, and an optional web link.
/// </summary>
public class Content
{
    ContentType type;
    string wwwLink;

    public ContentType Type
    {
        get { return type; }
        set { type = value; }
    }

    public string WWWLink
    {
        get { return wwwLink; }
        set { wwwLink = value; }
    }
}
