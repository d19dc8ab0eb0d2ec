/*
 * Drives content downloads for the game. It reads an entry point, from streaming assets or a
 * remote URL, into a list of packages. For each unfinished package it asks DownloadHelper for the
 * package's resources, fetches each one through a WWW and writes its bytes under the documents
 * directory. Every fetch goes through the single activeDownload field, so each save writes
 * whatever that field last fetched. Progress and the current package and resource live in a
 * DownloadProcessInfo, and downloadProcessStatus ends as Completed or InError.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class DownloadManager{

    /// <summary>
    /// Copied from GameSettingsManager when the manager is built, so later changes to
    /// EntryPoint_RemotePath do not reach an existing instance.
    /// </summary>
    private string entripointUrl = GameSettingsManager.EntryPoint_RemotePath;
	
    /// <summary>
    /// The one WWW in use: LoadingData, getCheckUpdateResult and elementDownloadEnded overwrite it,
    /// and the save methods and progress queries read it.
    /// </summary>
    private WWW activeDownload;  
    /// <summary>
    /// Index of the next entry in resourcesToLoad for elementDownloadEnded; it only grows.
    /// </summary>
    private int counter = 0;
    /// <summary>
    /// Null until the first elementDownloadEnded call, which fills it from the downloaded
    /// ';'-separated text.
    /// </summary>
    private IList<GameResource> resourcesToLoad;
    private DownloadProcessInfo activeDownloadProcessInfo;
    /// <summary>
    /// Set by initPlatformPrefixes and combined into streamAssetsPath only in local mode.
    /// </summary>
    private String platformPrefix = String.Empty;
    private String platformAssetPrefix = String.Empty;
    private String streamAssetsPath = String.Empty;

    private DownloadHelper downloadHelper;

    public downloadProcessStatus downloadProcessStatus;

    private bool isLocal = false;



    /// <summary>
    /// Does not load the entry point, and init is private, so the package list stays empty; a later
    /// StartDowloadProcess finds nothing to fetch and sets the status to Completed.
    /// </summary>
    public DownloadManager(DownloadHelper _downloadHelper)
    {
        AddListeners();
        initPlatformPrefixes(false);
        activeDownloadProcessInfo = new DownloadProcessInfo();
        downloadHelper=_downloadHelper;
    }

    /// <summary>
    /// Same as the first constructor, but when _init is true it loads the remote entry point at
    /// once.
    /// </summary>
    public DownloadManager(DownloadHelper _downloadHelper,bool _init)
    {
        AddListeners();
        initPlatformPrefixes(false);
        activeDownloadProcessInfo = new DownloadProcessInfo();
        downloadHelper = _downloadHelper;
        if (_init==true) 
            init(false);
    }

	// Costruttore
	public DownloadManager(DownloadHelper _downloadHelper,bool _init, bool _isLocal)
    {
        AddListeners();
        // Prefixes must be set before init, because a local entry point path is built from
        // streamAssetsPath; activeDownloadProcessInfo must also exist before init adds packages to
        // it.
        initPlatformPrefixes(_isLocal);
        activeDownloadProcessInfo = new DownloadProcessInfo();
        downloadHelper = _downloadHelper;
		
        if(_init==true) init(_isLocal);
    }

    public float GetActualDownloadProgressPercentage()
    {
        if(activeDownload!=null)
            return activeDownload.progress*100;

        return 0;
    }

    public DownloadProcessInfo GetActiveDownloadInfo()
    {
        return activeDownloadProcessInfo;
    }


  
    /// <summary>
    /// Restituisce lo stato della risorsa attiva
    /// </summary>
    public bool ResourcesIsDone()
    {
        // False when no download has been started.
        if(activeDownload != null)
            return activeDownload.isDone;

        return false;
    }

    /// <summary>
    /// Restituisce il numero di levelli da scaricare
    /// </summary>
    public Int32 DownloadElementsCount()
    {
        // Counts only the elementDownloadEnded list, not the entry point packages; the count is 0
        // until that list is built.
        if(resourcesToLoad != null){
            return resourcesToLoad.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns only after every unfinished package has been processed.
    /// </summary>
    public void StartDowloadProcess()
    {
        downloadPackageStart();
    }


    /// <summary>
    /// controlla se ci sono nuovi contenuti
    /// </summary>
    /// <param name="checkUpdateUrl"></param>
    /// <param name="actualVersionPath"></param>
    public Boolean CheckNewUpdate(String checkUpdateUrl,String actualVersionPath)
    {
        // True only when the remote version is strictly greater than the local one. For example,
        // local 1.5 and remote 2 give true, and equal versions give false. A missing local file
        // counts as 0, so any positive remote version reports an update.
        Debug.Log("Actual version Path: "+actualVersionPath);
        Debug.Log("check version: " + (getCheckUpdateResult(checkUpdateUrl) > LoadLocalDataVersionFromFile(actualVersionPath)));
        return (getCheckUpdateResult(checkUpdateUrl) > LoadLocalDataVersionFromFile(actualVersionPath));
        
    }


    public float LoadLocalDataVersionFromFile(String localVersionPath)
    {
        float result = 0f;
        // Any failure, whether reading or parsing, yields 0. InvariantCulture makes '1.5' parse
        // the same way under any device locale.
        try {
        String localVersion = DataManager.readStringFromFile(localVersionPath);
        Debug.Log("Local Version: " + localVersion);
        return float.Parse(localVersion, CultureInfo.InvariantCulture);
        }
        catch(Exception){
        result = 0f;
        }
        return result;
    }   
    
    #region metodi privati
	private bool init(bool isLocal)
    {
       // Only loads the package list and always returns true.
       chargeDownloadPackages(isLocal);
       return true;
    }

    private bool chargeDownloadPackages(bool isLocal)
    {
        String _entrypointUrl = String.Empty;

        // Local mode reads the entry point file from streaming assets and prefixes each package
        // URL with the same path; otherwise the entry point and its URLs are used as given.
        if(isLocal){
            _entrypointUrl = streamAssetsPath+GameSettingsManager.EntryPointLocalFile;
            Debug.Log("Entry point path: "+_entrypointUrl);
            // Contenuti da scaricare
            activeDownloadProcessInfo.entrypoint=new EntryPoint(_entrypointUrl);

        }
        else
        activeDownloadProcessInfo.entrypoint = new EntryPoint(entripointUrl);

        // Creates one GameResource per entry, with the key as its Id. It starts done when the
        // package's folder under the levels path already exists, so downloadPackageStart skips it.
        foreach(KeyValuePair<string,string> entry in activeDownloadProcessInfo.entrypoint.UrlResourceList){
    
         GameResource tmp;
		 if(isLocal){
            tmp = new GameResource(streamAssetsPath+entry.Value,entry.Key,this.packageAlreadyExist(entry.Key));
            }
            else{		
         tmp = new GameResource(entry.Value, entry.Key, this.packageAlreadyExist(entry.Key));
         }
        // ATTENZIONE I FILE DI VERSIONE STIAMO IN LOCALE!
        if(entry.Key == "worlds" || entry.Key == "info" || entry.Key == "dataVersion")
           tmp.IsDone = false;

         // Keys worlds, info and dataVersion were forced to not done just above, so they are
         // fetched on every run even when their folder exists.
         activeDownloadProcessInfo.addPackToDownloadList(tmp);

       }
       return true;
    }


    private void downloadPackageStart()
    {
        // The status starts as Started and can then change only to InError or, at the end, to
        // Completed.
        downloadProcessStatus=downloadProcessStatus.Started;
        //start del binding
        foreach(GameResource packageResource in this.activeDownloadProcessInfo.downloadPackages)
        {
            // Packages already marked done, from an existing folder or an earlier pass, are
            // skipped.
            if(!packageResource.IsDone)
            {
                Debug.LogWarning("Pack id: "+packageResource.Id+" | Type : "+packageResource.Type +" | Full Path: "+ GameSettingsManager.GetFullPathLocalLevelDir(packageResource.Id));
                
                activeDownloadProcessInfo.actualPackage = packageResource;

                // The list is cleared after each package, so this fetches the list for the current
                // package. If the fetch throws, the process is marked InError and moves to the
                // next package, leaving this one not done and out of downloadedPackages.
                if(activeDownloadProcessInfo.actualPackageResources == null)
                {
                    try{
                        activeDownloadProcessInfo.actualPackageResources=downloadHelper.GetActualPackageResources(activeDownloadProcessInfo.actualPackage, streamAssetsPath);
                    }
                    catch(Exception)
                    {
                       downloadProcessStatus = downloadProcessStatus.InError;
                       continue; 
                    }
                }

                // Prima di scaricare il pacchetto lo creo direttamente
                    if (isInsideDocumentsDir(GameSettingsManager.GetFullPathLocalLevelDir(activeDownloadProcessInfo.actualPackage.Id)) && !packageAlreadyExist(activeDownloadProcessInfo.actualPackage.Id))
                       DataManager.DirCreate(GameSettingsManager.GetFullPathLocalLevelDir(activeDownloadProcessInfo.actualPackage.Id));
					
					
                // File.WriteAllBytes needs the package folder to exist; the step above creates it
                // when it is missing and lies inside the documents directory.
                foreach(GameResource resource in activeDownloadProcessInfo.actualPackageResources)
                {
                    if(!resource.IsDone)
                    {
						 
						 Debug.Log("actual resource url: "+resource.Url);
                    	// actualDownload stays set to a failed resource and is cleared only on
                    	// success.
                    	activeDownloadProcessInfo.actualDownload = resource;

                         if(!this.downloadAndSaveResource(activeDownloadProcessInfo.actualDownload))
                         {
                            Debug.LogError("Errore salvataggio risorsa: "+resource.Id+" "+resource.Url);
                            // A failed resource is still marked done; the failure shows only in
                            // the InError status.
                            resource.IsDone = true;
                            downloadProcessStatus = downloadProcessStatus.InError;

                         }else
                         {
                             resource.IsDone = true;
                             activeDownloadProcessInfo.actualDownload = null;
                         }
                    }
               }
               

               // The package counts as downloaded even if some of its resources failed. Clearing
               // actualPackageResources makes the next package fetch its own list.
               this.activeDownloadProcessInfo.downloadedPackages.Add(packageResource);
               packageResource.IsDone = true;
               activeDownloadProcessInfo.actualPackageResources = null;

               
            }
        }
        // An InError set by any package lasts to the end; otherwise the run ends as Completed.
        if (this.downloadProcessStatus != downloadProcessStatus.InError)
            this.downloadProcessStatus = downloadProcessStatus.Completed;
        //end di tutti le import dei contenuti

    }



    /// <summary>
    /// Steps through a ';'-separated list of image URLs, one WWW per call. The first call expects
    /// activeDownload to hold the list text. With 'a.png;b.png', the first call starts a.png
    /// (counter 1). The second reports a.png and starts b.png (counter 2). The third reports b.png
    /// and publishes download_process_end.
    /// </summary>
    private void elementDownloadEnded()
    {
        if(resourcesToLoad == null){
            Debug.Log("Loaded data: "+activeDownload.text);
            resourcesToLoad=new List<GameResource>();
            //leggo la lista dei download
            this.chargeDownloadList(activeDownload.text);
        }
        else
        {
            // A finished download without a texture is not reported as ended.
            if(activeDownload.texture != null){
                GameResource r=new GameResource();
                r.Url=activeDownload.url;
                r.Type=resourceType.image;
                r.IsDone=true;
                Messenger<GameResource>.Invoke (RegisteredEvents.download_element_end.ToString(), r); 
                activeDownload=null;
            }
        }

        if(counter >= resourcesToLoad.Count)
        {
            Debug.Log("Terminato");
            Messenger.Invoke (RegisteredEvents.download_process_end.ToString());
        }else
        {
             Debug.Log("Leggo la risorsa: "+resourcesToLoad[counter].Url);
             activeDownload = new WWW(resourcesToLoad[counter].Url);
             GameResource r=new GameResource();
             r.Url=resourcesToLoad[counter].Url;
             r.Type=resourceType.image;
             r.IsDone=false;
             Messenger<GameResource>.Invoke (RegisteredEvents.download_element_start.ToString(), r); 
             counter++;
        }
    }

    /// <summary>
    /// funzione esplodi la stringa segnalata e carica la lista di url da scaricare
    /// </summary>
    /// <param name="data"></param>
    private void chargeDownloadList(String data)
    {
        // String.Split keeps empty pieces, so a trailing ';' adds a resource with an empty URL;
        // every entry is typed as image.
        String[] _split = data.Split(';');

        foreach(String info in _split)
        {
            GameResource r = new GameResource();
            r.Url=info;
            r.Type=resourceType.image;
            r.IsDone=false;
            resourcesToLoad.Add(r);
           
        }
    }

    #region public download media resource methods
    /// <summary>
    /// Metodo che in funzione della fipologia carica e salva in locale il dato indicato
    /// </summary>
    /// <param name="gameResource"></param>
    public  bool downloadAndSaveResource(GameResource gameResource)
    {
            // The download must succeed first, because the save methods below write
            // activeDownload.bytes from this fetch.
            if(!this.LoadingData(gameResource)) return false;
             
            // getResourceType never yields image, thumbnail or package_info, so those types appear
            // only when Type is set directly. Package, entry_point and unknow fall to the default
            // and return false.
            switch(gameResource.Type)
            {
                case resourceType.image:
                case resourceType.thumbnail:    saveTextureResource(gameResource);  break;
                case resourceType.update_info:
                case resourceType.package_info:
                case resourceType.world:
                case resourceType.info:
                case resourceType.credits:      saveTextFileResource(gameResource);   break;
                default:
                return  false;
            }
            return true;
    }   
    #endregion




    /// <summary>
    /// IMPOSTAZIONE PREFISSI
    /// Platform specific pathes
    /// </summary>
    /// <param name="_isLocal"></param>
    private void initPlatformPrefixes(bool _isLocal){

           isLocal=_isLocal;
           platformPrefix = "jar:"; //android;

           //turn around for mac and pc
           platformAssetPrefix = "!/assets";

           if(Application.platform != RuntimePlatform.Android) {
               platformPrefix = string.Empty;
               platformAssetPrefix = "/StreamingAssets";
           }

         if(isLocal)streamAssetsPath = platformPrefix + "file://" + Application.dataPath + platformAssetPrefix;
    }

    /// <summary>
    /// Controllo se il pacchetto indicato è gia stato scaricato
    /// </summary>
    /// <param name="packageId"></param>
    private Boolean packageAlreadyExist(String packageId)
    {
        // Checks the package's relative levels path through DataManager; for example, id level1
        // gives packages/level1.
        return DataManager.DirSavedExist(GameSettingsManager.GetLevelPath(packageId));

    }

    /// <summary>
    /// Metodo rinnova il direttorio dei contenuti locali cancellando
    /// i file precedenti
    /// </summary>
    /// <param name="packageId"></param>
    private void renewPackageDir(String packageId){
        DataManager.DirDelete(GameSettingsManager.GetLevelPath(packageId));
    }


	/// <summary>
	/// Metodo privato che effettua il caricamento di una risorsa
	/// </summary>
	/// <param name="gameResource"></param>
    private bool LoadingData(IGameResource gameResource)
    {
        // Success means the WWW reports no error. activeDownload keeps the response for the save
        // step that follows.
        activeDownload = new WWW(gameResource.Url);

        // Wait for download to complete
        while (!activeDownload.isDone) { }
        return String.IsNullOrEmpty(activeDownload.error);
        
    }

    private void saveTextureResource(GameResource gameResource)
    {
        // Saves into the current package's folder, so actualPackage must be set, and only
        // downloadPackageStart sets it. The file name is the last URL segment: a URL ending
        // /pics/a.jpg is saved as a.jpg in that folder.
        this.saveTextureResource(Path.GetFileName(gameResource.Url),GameSettingsManager.GetRelativeLocalLevelDir(this.activeDownloadProcessInfo.actualPackage.Id));
    }

    private void saveTextFileResource(GameResource gameResource)
    {
        this.saveTextFileResource(Path.GetFileName(gameResource.Url),GameSettingsManager.GetRelativeLocalLevelDir(this.activeDownloadProcessInfo.actualPackage.Id));

    }

    private void saveTextureResource(String fileName, String dirName)
    {

        byte[] bytes = activeDownload.bytes;
        String filePath = DataManager.pathForDocumentsFile(Path.Combine(dirName, fileName));

        // A path that resolves outside the documents directory is logged, and nothing is written.
        if (!isInsideDocumentsDir(filePath))
        {
            Debug.LogError("Percorso non valido: " + filePath);
            return;
        }

        File.WriteAllBytes (filePath, bytes);

    }

    private void saveTextFileResource(String fileName, String dirName)
    {

        byte[] bytes = activeDownload.bytes;
        String filePath = DataManager.pathForDocumentsFile(Path.Combine(dirName, fileName));

        if (!isInsideDocumentsDir(filePath))
        {
            Debug.LogError("Percorso non valido: " + filePath);
            return;
        }

        File.WriteAllBytes (filePath, bytes);

    }

    /// <summary>
    /// Both paths are resolved to absolute form, so '..' segments collapse before the prefix test.
    /// The root gets exactly one trailing separator, so with root /data/docs a sibling like
    /// /data/docs2 does not match. /data/docs/packages/x is accepted; /data/docs/../x resolves to
    /// /data/x and is rejected, as is the root itself. An empty documents path falls back to the
    /// current directory.
    /// </summary>
    private static bool isInsideDocumentsDir(String path)
    {
        String documentsDir = DataManager.pathForDocumentsFile();
        String baseDir = Path.GetFullPath(String.IsNullOrEmpty(documentsDir) ? "." : documentsDir)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        String fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
    }

    
    /// <summary>
    /// Fetches the remote version into activeDownload. LoadRemoteUpdateVersion re-reads that same
    /// response each time it is called, so the logged and returned values agree.
    /// </summary>
    private float getCheckUpdateResult(String checkUpdateUrl)
    {

        // Start a download of the given URL
        activeDownload = new WWW(checkUpdateUrl);

        // Wait for download to complete
        while (!activeDownload.isDone){}
        Debug.Log("Remote Version: " + LoadRemoteUpdateVersion());
        return LoadRemoteUpdateVersion();
    }

    /// <summary>
    /// Parses the whole response body with InvariantCulture; text that is not a number throws
    /// FormatException, and nothing here catches it.
    /// </summary>
    private float LoadRemoteUpdateVersion()
    {

        return float.Parse(activeDownload.text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each manager adds its own handler, and none is removed here. One donwload_package_start
    /// event therefore runs the package loop on every manager built since the last
    /// Messenger.ResetListeners.
    /// </summary>
    private void AddListeners()
    {
        Messenger.AddListener(RegisteredEvents.donwload_package_start.ToString(),this.downloadPackageStart);
    }



    #endregion
};
