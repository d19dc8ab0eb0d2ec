using UnityEngine;

/// <summary>
/// Rewrites the name and version line every frame, so changes to GameInfo show up at once.
/// </summary>
public class GameInfoViewer : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        guiText.text = GameInfo.Instance.Name + " v." + GameInfo.Instance.Version + " beta [ developer by TelraFen ]";
    }
}
