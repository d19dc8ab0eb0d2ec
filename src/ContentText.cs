/*
 * Wraps a single text string as a Content item, which InfoContent keeps in its Contents list.
 */
using UnityEngine;

public class ContentText : Content
{
    string textContent;

    public ContentText(){}

    public ContentText(string _text)
    {
        textContent = _text;
    }

    public string TextContent
    {
        get { return textContent; }
        set { textContent = value; }
    }


}
