/*
 * A GameLevel that also records its download state, source URL and local path, exposing each one
 * through a public field and matching get/set methods for IDownloadable.
 */
using System;


/// <summary>
/// Model object that represents a downloadable level
/// </summary>
public class DownloadableGameLevel : GameLevel, IDownloadable{

    /// <summary>
    /// A public field, so it can change without going through setDownloadState.
    /// </summary>
    public DownloadStates downloadState;

	public DownloadableGameLevel(){}

    public DownloadStates getDownloadState() {
        return this.downloadState;
    }

    public void setDownloadState(DownloadStates _downloadState) {
        this.downloadState = _downloadState;
    }

	public String downloadUrl;

	public string getDownloadUrl(){
		return this.downloadUrl;
	}

	public void setDownloadUrl(String _downloadUrl){this.downloadUrl=_downloadUrl;}




	public String localPath;

	public string getLocalPath(){
		return this.localPath;
	}

	public void setLocalPath(string _LocalPath){this.localPath=_LocalPath;}




};
