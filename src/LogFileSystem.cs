/*
 * Debug overlay that rewrites its text every frame with DataManager's storage paths and Unity's
 * cache path, URL and source values, one labelled entry per line. Each value is read fresh on
 * every frame.
 */
using UnityEngine;

public class LogFileSystem : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Each entry ends with a newline, so the label pads keep the values in one column.
	    guiText.text = "BaseDocumentLocation         : " + DataManager.PersistentDataPath + System.Environment.NewLine +
                       "BaseDocumentLocationCombined : " + DataManager.PersistentDataPathCombined + System.Environment.NewLine +
                       "AppPathFile                  : " + DataManager.AppPathFile + System.Environment.NewLine +
                       "TemporaryCachePath           : " + Application.temporaryCachePath + System.Environment.NewLine +
						"absoluteUrl                  : " + Application.absoluteUrl + System.Environment.NewLine +
						"absoluteURL                  : " + Application.absoluteURL + System.Environment.NewLine +
						"srcValue                     : " + Application.srcValue + System.Environment.NewLine;
	}
}
