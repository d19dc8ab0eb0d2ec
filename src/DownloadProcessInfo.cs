/*
 * Holds the state of one download run for DownloadManager: the package list from the entry point,
 * the packages finished so far, and the package and resource being fetched now. DownloadManager
 * reads and writes the public fields directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class DownloadProcessInfo{
    
    private bool isStarted;
    private bool isEnded;

    public EntryPoint entrypoint;
    public List<GameResource> downloadPackages;

    public List<GameResource> downloadedPackages;
    public GameResource actualPackage;
    public List<GameResource> actualPackageResources;
    public GameResource actualDownload;

    public DownloadProcessInfo(){
        downloadPackages = new List<GameResource>();
        downloadedPackages = new List<GameResource>();

        AddListeners();
    }


    /// <summary>
    /// isStarted is set only by StartDownloadProcess and cleared only by EndDownloadProcess.
    /// </summary>
    public bool IsStarted(){
        return isStarted;
    }

    public int GetTotalElementToDownload(){
		return 0;
    }

    public List<GameResource> GetDownloadedList(){
        return downloadedPackages;
    }

    public List<GameResource> GetDownloadList(){
        return downloadPackages;
    }

    public GameResource GetActiveDownloadElement(){
        return actualDownload;
    }

    public void addPackToDownloadList(GameResource gameResourceToAdd){
        downloadPackages.Add(gameResourceToAdd);
    }

    public void StartDownloadProcess(String entryPoint){
        Debug.Log("download process started");
        isStarted = true;
        
    }

    public void EndDownloadProcess(){
        Debug.Log("download process ended");
        isStarted=false;
    }

    public void setActualDownload(GameResource resource){
        actualDownload=resource;
    }

    /// <summary>
    /// Moves a resource from the pending list to the finished one; Remove drops only the first
    /// matching reference and does nothing if the resource is absent.
    /// </summary>
    public void addCompletedDownload(GameResource resource){
        downloadPackages.Remove(resource);
        downloadedPackages.Add(resource);
    }

    private void AddListeners(){}



};
