/*
 * Decides at startup whether the game's data must be downloaded. Start reads the local data
 * version file and, when it reads 0, starts the download through a DownloadManager; otherwise the
 * component removes itself. While it exists, Update raises donwload_package_start on every frame
 * in which the download reports Started. The other helpers copy a bundled image and whole
 * directory trees on disk.
 */
using System.IO;
using UnityEngine;

public class Initializer : MonoBehaviour
{
		public string initContentList;
		
		private DownloadHelper downloadHelper;
		private DownloadManager downloadManager;
		
		// Use this for initialization
		void Start ()
		{
				downloadHelper = new DownloadHelper ();
				downloadManager = new DownloadManager (downloadHelper, true, true);

				// A version of 0 is taken to mean the data hasn't been initialised yet; any other
				// value skips the download.
				if (downloadManager.LoadLocalDataVersionFromFile(GameSettingsManager.GameDataVersionPath) == 0) {
						Debug.Log("Da inizializzare");
						downloadManager.StartDowloadProcess ();
				} else {
						Debug.Log("Già inizializzato");
						// Destroying only this component stops Update, so the per-frame event is
						// never sent once data exists.
						Destroy(this);
				}
		}
		
		void Update ()
		{
				if (downloadManager.downloadProcessStatus == downloadProcessStatus.Started) {
						Messenger.Invoke (RegisteredEvents.donwload_package_start.ToString ());
				}
		}
		
		private bool loadInitContents ()
		{
				string jarprefix = "jar:";
				string jarsuffix = "!/assets";
		
				if (Application.platform != RuntimePlatform.Android) {
						jarprefix = string.Empty;
						jarsuffix = "/StreamingAssets";
				}
		
				string path = jarprefix + "file://" + Application.dataPath + jarsuffix + "/f5.jpg";
		
				Debugger.AddLog ("E' già stato inizializzato il gioco? " + Directory.Exists (GameSettingsManager.GetFullPathLocalLevelDir ()));
				Debugger.AddLog (path);
		
				try {
						WWW www = new WWW (path);
						// Spins until the WWW request finishes, so this call blocks the frame
						// until f5.jpg has been read.
						while (!www.isDone) {
						}
						Debugger.AddLog ("www is done? " + www.isDone);

						byte[] imgData = www.bytes;						
						string fullDataPath = DataManager.pathForDocumentsFile (Path.Combine (DataManager.BasePath + "initcontent", "f5.jpg"));
						File.WriteAllBytes (fullDataPath, imgData);
		
						// Writes the same image twice under initcontent: the raw bytes as f5.jpg
						// and the decoded texture re-encoded as f5.png.
						imgData = www.texture.EncodeToPNG();
						string fullDataPathLevel = DataManager.pathForDocumentsFile (Path.Combine (DataManager.BasePath + "initcontent", "f5.png"));
						File.WriteAllBytes (fullDataPathLevel, imgData);
				} catch (System.Exception ex) {
						Debugger.AddLog ("Eccezione: " + ex.ToString ());
				}

				// Returns false whichever branch ran; failures reach only the debug log.
				return false;
		}
		
		private bool loadInitContents_ ()
		{
				return false;
		}
		
		static bool CopyFullDirectoryTree (string SourcePath, string DestinationPath, bool overwriteexisting)
		{
				bool ret_status = false;
		
				// Both paths get a trailing slash so that names can be appended directly, for
				// example "a" plus "b.txt" becomes "a/b.txt".
				SourcePath = SourcePath.EndsWith (@"/") ? SourcePath : SourcePath + "/";
				DestinationPath = DestinationPath.EndsWith (@"/") ? DestinationPath : DestinationPath + "/";
		
				if (Directory.Exists (SourcePath)) {
						if (!Directory.Exists (DestinationPath)) {
								Directory.CreateDirectory (DestinationPath);
						}
			
						// Files are copied before subfolders recurse; CopyTo with
						// overwriteexisting false throws when the destination file already exists.
						foreach (string fls in Directory.GetFiles(SourcePath)) {
								FileInfo flinfo = new FileInfo (fls);
								flinfo.CopyTo (DestinationPath + flinfo.Name, overwriteexisting);
						}
						foreach (string drs in Directory.GetDirectories(SourcePath)) {
								DirectoryInfo drinfo = new DirectoryInfo (drs);
								
								if (!CopyFullDirectoryTree(drs, DestinationPath + drinfo.Name, overwriteexisting)) {
										ret_status = false;
								}
						}

				} 
				ret_status = true;
				return ret_status; /* success */
		}
		
		
		static bool CopyFullDirectoryTree_old (string SourcePath, string DestinationPath, bool overwriteexisting)
		{
				bool ret_status = false;
		
				SourcePath = SourcePath.EndsWith (@"/") ? SourcePath : SourcePath + "/";
				DestinationPath = DestinationPath.EndsWith (@"/") ? DestinationPath : DestinationPath + "/";
		
				if (Directory.Exists (SourcePath)) {
						if (!Directory.Exists (DestinationPath)) {
								Directory.CreateDirectory (DestinationPath);
						}
			
						foreach (string fls in Directory.GetFiles(SourcePath)) {
								FileInfo flinfo = new FileInfo (fls);
								flinfo.CopyTo (DestinationPath + flinfo.Name, overwriteexisting);
						}
						foreach (string drs in Directory.GetDirectories(SourcePath)) {
								DirectoryInfo drinfo = new DirectoryInfo (drs);
								
								// This recursion goes to CopyFullDirectoryTree, not to
								// CopyFullDirectoryTree_old.
								if (!CopyFullDirectoryTree(drs, DestinationPath + drinfo.Name, overwriteexisting)) {
										ret_status = false;
								}
						}

				} 
				ret_status = true;
				return ret_status; /* success */
		}
		

}
