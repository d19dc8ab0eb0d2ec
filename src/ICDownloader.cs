/*
 * Drives the download screen. Start creates a DownloadManager, asks it whether a newer data
 * version exists, and prepares the idle message and button state. After that, each physics step
 * polls the manager's status and rewrites the info label, the progress bar and the percentage
 * label. The idle text is built once, so it keeps the local version read at startup.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ICDownloader : MonoBehaviour
{
	/// <summary>
	/// Created with the component and handed to the DownloadManager built in Start.
	/// </summary>
	DownloadHelper downloadHelper = new DownloadHelper();
	DownloadManager downloadManager;

    /// <summary>
    /// Shown while the manager is inactive; filled once in Start.
    /// </summary>
    string inactiveText = string.Empty;

    public UISlider ProgressBar;
    public UILabel ProgressBarPercent;
    public UILabel Info;
    public GameObject downloadButton;
    bool isToUpdate;

    void Start()
    {
        downloadManager = new DownloadManager(downloadHelper, true);
        // Takes the remote and local version file paths; true means a download should be offered.
        isToUpdate = downloadManager.CheckNewUpdate(GameSettingsManager.GameDataVersion_RemotePath, GameSettingsManager.GameDataVersionPath);

        if (!isToUpdate)
        {
            // The button label is greyed to mid grey before the button is hidden.
            downloadButton.gameObject.GetComponentInChildren<UILabel>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            // Reads the local data version again, only to show it in the message.
            inactiveText = "Your Puzzle list is updated! (v." + downloadManager.LoadLocalDataVersionFromFile(GameSettingsManager.GameDataVersionPath) + ")" + System.Environment.NewLine + "Stay tuned, new levels are coming!";
            downloadButton.active = isToUpdate;
             
        }
        else
        {
            inactiveText = "New levels available!" + System.Environment.NewLine + "Press Button to start download" + System.Environment.NewLine;
            // The button is shown only when an update exists, because its active state follows
            // isToUpdate in both branches.
            downloadButton.active = isToUpdate;
        }
    }

    void FixedUpdate()
    {
        RefreshInfo();
    }

    private void RefreshInfo()
    {
        Debug.Log("Update");
        // Runs every fixed step. The Completed and InError branches change only the info text, so
        // the bar and percentage keep their last values. Unknown states leave the labels as they
        // were.
        switch (downloadManager.downloadProcessStatus)
        {
            case downloadProcessStatus.Inactive:
                Info.text = inactiveText;
                break;
            case downloadProcessStatus.Started:
                
                // The slider gets one step per package and the share of finished packages as its
                // value, for example 2 of 5 packages done gives 0.4 on a 5-step bar.
                ProgressBar.numberOfSteps = downloadManager.GetActiveDownloadInfo().downloadPackages.Count;
                ProgressBar.sliderValue = (float)downloadManager.GetActiveDownloadInfo().downloadedPackages.Count / downloadManager.GetActiveDownloadInfo().downloadPackages.Count;
                    
                Info.text = "Download in Progress... " + System.Environment.NewLine;
                // The info text is reset and then appended, so it holds just the progress header
                // and the current package id.
                Info.text += "Downloading package: " + downloadManager.GetActiveDownloadInfo().actualPackage.Id + System.Environment.NewLine + System.Environment.NewLine;
                ProgressBarPercent.text = downloadManager.GetActualDownloadProgressPercentage().ToString();

                break;
            case downloadProcessStatus.Completed:
                Info.text =  "Download process successfully done!" + System.Environment.NewLine;    
                break;
            case downloadProcessStatus.InError:
                Info.text = "Download process terminated with errore!" + System.Environment.NewLine;
                break;
            default:
                break;
        } 
    }
}
