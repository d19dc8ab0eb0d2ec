/*
 * Shows the game version as GUIText at a fixed viewport position, with the font and material
 * chosen by device type at Start.
 */
using UnityEngine;

public class VersionVisualizer : MonoBehaviour
{	
		private int pieceCount;
		private int piecesPlaced;
		private int piecesScattered;
		private float puzzleProgress;

		public Font MidFont;
		public Material MidMaterial;
	
		public Font BigFont;
		public Material BigMaterial;
	
		// Use this for initialization
		void Start ()
		{
				chargeResource();
		}
	
		// Update is called once per frame
		void FixedUpdate ()
		{
				// The position and text are reapplied on every fixed step, so any other change to
				// them is overwritten.
				transform.position = new Vector3(0.8f, 0.02f, 1f);
				guiText.text = "v. " + GameSettingsManager.GameVersion;
		}

		void chargeResource ()
		{
				DeviceTypes deviceType = ResourcesManager.GetDeviceType ();
				switch (deviceType) {
				case DeviceTypes.Tablet:
						guiText.font = BigFont;
						guiText.material = BigMaterial;
						break;
				case DeviceTypes.Phone:
						guiText.font = MidFont;
						guiText.material = MidMaterial;
						break;
				}
		}
}
