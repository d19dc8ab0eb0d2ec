/*
 * A click broadcasts level_select_change_group with an empty string as its argument.
 */
using UnityEngine;

public class ICButtonTest : MonoBehaviour {
	
	public  ActionButtons ClickAction;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick(){
        Messenger<string>.Invoke(RegisteredEvents.level_select_change_group.ToString(), string.Empty);
	}
	
}
