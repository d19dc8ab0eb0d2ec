/*
 * Fills a level-complete summary and prepares two social posts. A level_completed message carrying
 * the level and a piece count sets the name, difficulty, time, experience and preview texture,
 * then builds a long post and a short post from that same text. A later GUI_button_pressed message
 * with a social action sends the matching prepared post through ICSocialManager. Both listeners
 * exist only while the component is enabled, so share sends whatever chargeInfo last prepared
 * while it was enabled.
 */
using System;
using UnityEngine;

public class ICLevelSummary : MonoBehaviour {
	
	public UITexture LevelPreviewImg;
	public UILabel LevelName;
	public UILabel LevelDiff;
	public UILabel LevelTime;
	public UILabel UserExp;
	
	FBPost fbPost;
	TWPost twPost;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void chargeInfo(GameLevel gameLevel, int piecesPlaced){
		
		LevelName.text = gameLevel.Description;
		
		// Only ids 1 to 3 set a word; any other id keeps the label's previous text. The piece
		// count is then appended, so id 2 with 48 gives "MEDIUM (48 pieces)".
		switch(GameState.ActualDiffucultyLevelId){

			case 1: LevelDiff.text = "EASY"; break;
            case 2: LevelDiff.text = "MEDIUM"; break;
            case 3: LevelDiff.text = "HARD"; break;

		}
		LevelDiff.text = LevelDiff.text + " (" + piecesPlaced + " pieces)";

		if(ResourcesManager.GetDeviceType() == DeviceTypes.Phone){
			LevelTime.text =  FormatTime(GameState.ResolvedTime, true);
		}
		else{
			LevelTime.text = FormatTime(GameState.ResolvedTime, true); 
		}
		
		UserExp.text = GameState.ActualPlayer.Experience.ToString();
		
		LevelPreviewImg.mainTexture = DataManager.ReadTextureFromFile( GameSettingsManager.GetLevelIconPath(gameLevel));
		
		// The post text reuses the label texts set above, so it must be built after them; both
		// posts carry the level icon path as their image.
		fbPost = new FBPost("I've completed level " + gameLevel.Name + " on PuzzMe! " + System.Environment.NewLine + "Level difficulty: "  + LevelDiff.text + System.Environment.NewLine + "Time: " + LevelTime.text + System.Environment.NewLine + "Actual User Exp.: " + UserExp.text + System.Environment.NewLine + "Enjoy PuzzMe... AND TRY TO DO BETTER!!!" + System.Environment.NewLine + "http://www.quavinix.com/index.php/puzzme" , GameSettingsManager.GetLevelIconPath(gameLevel)); 
		twPost = new TWPost("I've completed lev." + gameLevel.Name + " on #PuzzMe Time:" + LevelTime.text + " - " + LevelDiff.text + " Exp: " + UserExp.text + " try to do better!",GameSettingsManager.GetLevelIconPath(gameLevel));
		ICSocialManager.log("oggetti preparati...");

	}
	
	void share(ActionButtons action){
		
		// Every GUI button click reaches this listener, so actions other than the two social posts
		// are ignored.
		switch(action){

			case ActionButtons.social_FB_post:
				Debug.Log("ShareFB");
				ICSocialManager.log("ShareFB");
				ICSocialManager.FBSendPost(fbPost);
				Debug.Log("ShareFB done");
				ICSocialManager.log("ShareFB done");
				break;
			case ActionButtons.social_TW_post:
				ICSocialManager.log("ShareTW");
				Debug.Log("ShareTW");
				ICSocialManager.TWSendPost(twPost);
				Debug.Log("ShareTW");
				ICSocialManager.log("Share dome");
				break;				

		}
		
		
	}
	
	void OnEnable()
	{
		AddListeners ();
	}
	
	void OnDisable()
	{
		Messenger<GameLevel, int>.RemoveListener(RegisteredEvents.level_completed.ToString(), chargeInfo);
		Messenger<ActionButtons>.RemoveListener(RegisteredEvents.GUI_button_pressed.ToString(), share);
	}
	
	private void AddListeners()
	{
		Messenger<GameLevel, int>.AddListener(RegisteredEvents.level_completed.ToString(), chargeInfo);
		Messenger<ActionButtons>.AddListener(RegisteredEvents.GUI_button_pressed.ToString(), share);
	}
	
	private string FormatTime (float fTime, bool withMilliseconds){

		// Hours count as minutes, so 3725.5 s shows as "62'05''500".
		TimeSpan timeSpan = TimeSpan.FromSeconds(fTime);
		if(withMilliseconds)
			return (string.Format("{1:D2}'{2:D2}''{3:D3}", timeSpan.Hours, (int)timeSpan.TotalMinutes, timeSpan.Seconds, timeSpan.Milliseconds));
		else
			return (string.Format("{1:D2}'{2:D2}''", timeSpan.Hours, (int)timeSpan.TotalMinutes, timeSpan.Seconds, timeSpan.Milliseconds));
	}

}
