/*
 * Fading overlay: Show and Hide tween RootPanel's alpha to 1 or 0 over the given seconds, with
 * this object used when RootPanel is unset. Start fades it out, and pressing Q or W in any frame
 * shows or hides it.
 */
using UnityEngine;

public class ICLoading : MonoBehaviour {
	
	public GameObject RootPanel;
	public UIRoot UIRootObject;
	public UISprite Background;
	public float AppearSpeed = 0.5f;
	public float PaddingX = 20;
	public float PaddingY = 20;


	// Use this for initialization
	void Awake () {
		
		if(RootPanel == null) RootPanel = gameObject;
		
	}
	
	// Use this for initialization
	void Start () {
		Hide(AppearSpeed);
		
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
		Background.gameObject.transform.localScale = new Vector3(Screen.width - (PaddingX * 2), Screen.height - (PaddingY * 2), 0);
		
	}
	
	
	
	private void Manualtests()
	{
		if(Input.GetKeyDown(KeyCode.Q))
			Show(AppearSpeed);
		if(Input.GetKeyDown(KeyCode.W))
			Hide(AppearSpeed);
	}
}
