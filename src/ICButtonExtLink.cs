using System;
using UnityEngine;

public class ICButtonExtLink : MonoBehaviour {
	public string externalLink = string.Empty;
	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate () {
	
	}
	
	void OnClick () {
		if (!externalLink.Contains("http://") && !externalLink.Contains("https://"))
		{
			// The field itself is rewritten, so the prefix is added only once.
			externalLink = "http://" + externalLink;
		}
		Application.OpenURL(externalLink);
	}
	
	public void deactivate(){
		gameObject.transform.localPosition = new Vector3(-5000,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);	
	}
	public void activate(){
		gameObject.transform.localPosition = new Vector3(0,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);	
	}
	
}
