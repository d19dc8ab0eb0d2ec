/*
 * Fades RootPanel in or out by tweening its alpha to 1 or 0. Start fades it out and sizes
 * Background once, and the A and S keys call Show and Hide.
 */
using UnityEngine;

public class ICModalWindow : MonoBehaviour {

	public GameObject RootPanel;
	public UIRoot UIRootObject;
	public UISprite Background;
	public float AppearSpeed = 0.5f;
	public float PaddingX = 20;
	public float PaddingY = 20;


	// Use this for initialization
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		Hide(AppearSpeed);
		autoSetDimension();
	}
	
	// Update is called once per frame
	void Update () {
		Manualtests();
	}
	
	public void Show(float duration)
	{
		TweenAlpha.Begin(RootPanel, duration, 1f);	
		
	}
	
	public void Hide(float duration)
	{
		TweenAlpha.Begin(RootPanel, duration, 0f);		
		
	}

	private void autoSetDimension(){
		// Screen size minus padding on each side: 1024x768 with 20 padding gives 984x728.
		Background.gameObject.transform.localScale = new Vector3(Screen.width - (PaddingX * 2), Screen.height - (PaddingY * 2), 0);
	}

	private void Manualtests()
	{
		if(Input.GetKeyDown(KeyCode.A))
			Show(AppearSpeed);
		if(Input.GetKeyDown(KeyCode.S))
			Hide(AppearSpeed);
	}
	
}
