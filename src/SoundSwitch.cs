/*
 * Works as an on/off button for sound. It shows SoundOn or SoundOff, and each tap or click flips
 * the icon and broadcasts sound_switch for other components to act on.
 */
using UnityEngine;

public class SoundSwitch : MonoBehaviour
{
		public Texture SoundOn;
		public Texture SoundOff;
		
		private bool isSoundOn;
	
		// Use this for initialization
		void Start ()
		{
				//check sound
				GameObject soundManager = GameObject.FindGameObjectWithTag("SoundManager");
				// Sound counts as on when no object tagged SoundManager exists or its volume is
				// above 0.5; a volume of exactly 0.5 starts as off.
				if (soundManager == null || soundManager.audio.volume > 0.5f) {
					isSoundOn = true;
					guiTexture.texture = SoundOn;
				} else {
					isSoundOn = false;
					guiTexture.texture = SoundOff;
				}
		}
	
		// Update is called once per frame
		void FixedUpdate ()
		{				
				if (Input.touchCount > 0 && GUIEventHelper.IsTextureTouch (Input.GetTouch(0), guiTexture)) {
						OnMouseDown();
				}
		}

		void OnMouseDown ()
		{
				// Taps are ignored while an info popup is open.
				if (GameState.ActualGameStatus == GameStates.Pop_Up_Info) {
						return;
				}

				SwitchButtons ();
				Messenger.Invoke (RegisteredEvents.sound_switch.ToString ());
		}
		
		void SwitchButtons()
		{
				if (isSoundOn) {
						guiTexture.texture = SoundOff;
						isSoundOn = false;
				} else {
						guiTexture.texture = SoundOn;
						isSoundOn = true;
				}
		}
}
