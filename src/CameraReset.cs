/*
 * A touch on this object's texture, or a mouse click on it, broadcasts the camera_reset event with
 * no arguments.
 */
using UnityEngine;

public class CameraReset : MonoBehaviour
{
    void Update()
    {
        if (Input.touchCount > 0 && GUIEventHelper.IsTextureTouch(Input.GetTouch(0), guiTexture))
        {
            OnMouseDown();
        }
    }

	void OnMouseDown(){
		Messenger.Invoke(RegisteredEvents.camera_reset.ToString());
	}
}
