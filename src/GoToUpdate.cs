/*
 * Shows an update button only when a newer remote data version exists, and loads the "Update"
 * scene when it is touched or clicked.
 */
using UnityEngine;

public class GoToUpdate : MonoBehaviour
{
		private string localDataVersion = GameSettingsManager.GameDataVersionPath;
		private string remoteDataVersion = GameSettingsManager.GameDataVersion_RemotePath;
		
		// Use this for initialization
		void Start()
		{
				DownloadManager downloadManager = new DownloadManager(new DownloadHelper());
				// The button and its first child share one visibility, decided once at Start by
				// CheckNewUpdate(remote, local).
				guiTexture.gameObject.active = downloadManager.CheckNewUpdate(remoteDataVersion, localDataVersion);
				transform.GetChild (0).gameObject.active = guiTexture.gameObject.active;
				downloadManager = null;
		}

		void Update()
		{
				if (Input.touchCount > 0 && GUIEventHelper.IsTextureTouch (Input.GetTouch (0), guiTexture)) {
						OnMouseDown();
				}
		}
		
		void OnMouseDown()
		{
				Application.LoadLevel("Update");
		}

}
