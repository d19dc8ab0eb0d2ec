/*
 * Start caches this object's TweenPosition and starts a coroutine. After waiting 0.2 seconds, the
 * coroutine calls DownloadManager.CheckNewUpdate with the remote and local version paths and logs
 * the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ICUpdateActivator : MonoBehaviour {

    private TweenPosition tween;
    private DownloadManager downloadManager;

    /// <summary>
    /// Both paths are read from GameSettingsManager when the component is constructed, before Start
    /// runs.
    /// </summary>
    private string localDataVersion = GameSettingsManager.GameDataVersionPath;
    private string remoteDataVersion = GameSettingsManager.GameDataVersion_RemotePath;

    // Use this for initialization
    void Start () {
        tween = gameObject.GetComponent<TweenPosition>();
        downloadManager = new DownloadManager(new DownloadHelper());

        StartCoroutine(CheckUpdate());
    }

	//controllo se ci sono aggiornamenti
	IEnumerator CheckUpdate (){
        Debug.Log("Update wait...");
        float delay = 0.2f;
          	  yield return new WaitForSeconds(delay);

             if(downloadManager.CheckNewUpdate(remoteDataVersion, localDataVersion)){
		    }	       
       
       Debug.Log("Update readed: " + downloadManager.CheckNewUpdate(remoteDataVersion, localDataVersion));
	}
}
