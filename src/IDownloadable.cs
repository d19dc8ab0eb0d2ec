/// <summary>
/// Getter and setter pairs for an item's download state, URL and local path.
/// </summary>
interface IDownloadable
{
    DownloadStates getDownloadState();
    void setDownloadState(DownloadStates _downloadState);
    string getDownloadUrl();
    void setDownloadUrl(string _downloadUrl);
    string getLocalPath();
    void setLocalPath(string _localPath);
}
