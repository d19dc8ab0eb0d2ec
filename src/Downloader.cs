/*
 * Drives a download screen. Start builds a DownloadManager around the public DownloadHelper. Each
 * frame, Update turns a touch on this object's GUI texture into a download-start message, rewrites
 * the status text from the manager's state and, while the download is running, raises the start
 * message again.
 */
using System;
using System.Linq;
using UnityEngine;


/// <summary>
/// Uso: Classa legata ad un qualsiasi oggetto di gioco che si utilizza per far partire il download.
/// </summary>
public class Downloader : MonoBehaviour
{
    public DownloadHelper downloadHelper = new DownloadHelper();
    private DownloadManager downloadManager;

    /// <summary>
    /// Url da dove scaricare il pacchetto del gioco
    /// </summary>
    public String EntryPointUrl = String.Empty;

    void Start()
    {
        downloadManager = new DownloadManager(downloadHelper, true);
    }

    void Update()
    {

        if ((Input.touchCount > 0) && GUIEventHelper.IsTextureTouch(Input.GetTouch(0), guiTexture))
        {
            OnMouseDown();
        }

        visualizeDownloadInfo(downloadManager.GetActiveDownloadInfo());

        // Any exception from reading the status or from the message handlers is swallowed, so a
        // failing handler does not stop Update.
        try
        {
            if (downloadManager.downloadProcessStatus == downloadProcessStatus.Started)
            {
                Messenger.Invoke(RegisteredEvents.donwload_package_start.ToString());
            }
        }
        catch (Exception)
        {
        }
       
    }

    void visualizeDownloadInfo(DownloadProcessInfo downloadProcessInfo)
    {
        // The text is cleared first and rebuilt in full on each call, so nothing from the previous
        // frame remains.
        guiText.text = String.Empty;
        switch (downloadManager.downloadProcessStatus)
        {
            case downloadProcessStatus.Inactive:
                // Show button
                
                guiText.text += "Press Button to start download" + System.Environment.NewLine;
                
                break;
            case downloadProcessStatus.Started:
                // Show neutral information
               
                guiText.text += "Download in Progress... " + System.Environment.NewLine;
                guiText.text += downloadProcessInfo.downloadedPackages.Count + 
                                " Packages of " + 
                                downloadProcessInfo.downloadPackages.Count + 
                                String.Empty + 
                                System.Environment.NewLine;
                guiText.text += "Downloading package: " + downloadProcessInfo.actualPackage.Id + System.Environment.NewLine +
                                System.Environment.NewLine;
                // Draws one mark per package by position: " |" for each index below the downloaded
                // count and " _" for the rest. With 5 packages and 2 done, the line reads " | | _
                // _ _".
                int i = 0;
                foreach (GameResource gameRes in downloadProcessInfo.downloadPackages)
                {
                    if (i < downloadProcessInfo.downloadedPackages.Count)
                        guiText.text += " |";
                    else
                        guiText.text += " _";
                    i++;
                }
                guiText.text += System.Environment.NewLine;
                break;
            case downloadProcessStatus.Completed:
                // Show succesfull information
                
                guiText.text += "Download process successfully done!" + System.Environment.NewLine;
                break;
            case downloadProcessStatus.InError:
                // Show Error information
                
                guiText.text += "Download process terminated with errore!" + System.Environment.NewLine;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs on a mouse click through Unity and on a touch through Update; both send the same start
    /// message.
    /// </summary>
    void OnMouseDown()
    {
        Debug.Log("click");
        Messenger.Invoke(RegisteredEvents.donwload_package_start.ToString());
    }

   



}
