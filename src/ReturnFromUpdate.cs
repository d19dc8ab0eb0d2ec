/*
 * Loads the "MainMenu" scene when its GUITexture is touched on a touch screen or clicked with a
 * mouse.
 */
using UnityEngine;

public class ReturnFromUpdate : MonoBehaviour
{
		// Use this for initialization
		void Start()
		{
				
		}

		void Update()
		{
				if (Input.touchCount > 0 && GUIEventHelper.IsTextureTouch (Input.GetTouch (0), guiTexture)) {
						OnMouseDown();
				}
		}
		
		void OnMouseDown()
		{
				Application.LoadLevel("MainMenu");
		}

}
