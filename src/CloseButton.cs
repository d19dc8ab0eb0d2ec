/*
 * Turns a touch on this object's texture or a mouse click into a GUI_button_pressed broadcast
 * carrying popup_close, so listeners such as EventSoundCode react to it.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CloseButton : MonoBehaviour
{
    public string PopUpName;
    public bool isContextual;

    // Use this for initialization
    void Start ()
	{
	}

    void FixedUpdate()
    {
        // Only the first touch is tested, during the physics step, not every frame.
        if (Input.touchCount > 0 && GUIEventHelper.IsTextureTouch(Input.GetTouch(0), guiTexture))
        {
            OnMouseDown();
        }
    }


    public void OnMouseDown()
    {
        buttonPressed();
    }

    private void buttonPressed()
    {

        Messenger<ActionButtons>.Invoke(RegisteredEvents.GUI_button_pressed.ToString(), ActionButtons.popup_close);
    }
}
