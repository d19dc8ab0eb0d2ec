/*
 * On a click, broadcasts this component's ClickAction as a GUI_button_pressed message to every
 * subscriber.
 */
using UnityEngine;

public class ICButton : MonoBehaviour {
	
	public  ActionButtons ClickAction;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick(){
        Debug.Log("click");
        Messenger<ActionButtons>.Invoke(RegisteredEvents.GUI_button_pressed.ToString(), ClickAction);
	}
	
}
