/*
 * Fills one entry of the level list from a GameLevel and starts that level when clicked. Awake
 * looks up the child widgets, so InitElementWithLevelInfo must run after Awake. A locked level
 * opens a popup instead of starting.
 */
using System;
using System.Linq;
using UnityEngine;


public class ICLevelItem : MonoBehaviour {

	
	private UILabel levelName;
	private UILabel levelStatus;
	private UITexture levelPreview;
	private UISlicedSprite background;
	private UILabel levelInfo;
	public GameLevel gameLevel;

	// Properties

	public bool Initialized { get; private set; }

	void Awake () {
		chargeChildElements();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each lookup expects a child with exactly that name; a missing one throws here.
	/// </summary>
	private void chargeChildElements ()
	{
		levelName = transform.FindChild ("01_LevelName").gameObject.GetComponent<UILabel> ();
		levelStatus = transform.FindChild ("02_LevelStatus").gameObject.GetComponent<UILabel> ();
		levelPreview = transform.FindChild ("03_LevelePreview").gameObject.GetComponent<UITexture> ();
		levelInfo = transform.FindChild ("05_LevelInfo").gameObject.GetComponent<UILabel> ();
	}

	public void InitElementWithLevelInfo(GameLevel gameLevel) {
		this.gameLevel = gameLevel;
		this.levelName.text = gameLevel.Description;
		this.levelInfo.text = gameLevel.Threshold.ToString();
		
		levelPreview.mainTexture = DataManager.ReadTextureFromFile(GameSettingsManager.GetLevelIconPath(gameLevel));
		
		// Also writes the lock state back into the passed GameLevel, which OnClick reads later;
		// for example, 90 experience against a threshold of 100 locks the level.
		gameLevel.IsLocked = GameState.ActualPlayer.Experience < gameLevel.Threshold;
		if (gameLevel.IsLocked) {
			levelStatus.color = Color.red;
			levelInfo.color = Color.red;
			levelStatus.text = "Locked!";
		} else {
			levelStatus.text = string.Empty;
			levelInfo.color = Color.green;
		}
		
		// Runs after the lock branch, so a completed level shows "Completed!" even when it is also
		// locked, while levelStatus keeps the red set above.
		if (GameState.ActualPlayer.CompletedLevelsId.Contains (gameLevel.Id)) {
			levelStatus.text = "Completed!";
			levelInfo.color = Color.green;
		}
	}
		
		void OnClick ()
		{
				Debug.Log ("Level " + gameLevel.Description);

				if (gameLevel.IsLocked) {
						Messenger<string, bool>.Invoke (RegisteredEvents.open_popup.ToString (), gameLevel.Id, true);
				} else {
						GameObject explosionObj = Instantiate (Resources.Load ("Prefabs/Effects/Explosion/Explosion"), transform.position, transform.rotation) as GameObject;

						GameState.ChangeStatus (GameStates.Level_selected);
						GameState.ChangeScopeStatus (GameStates.Playng);
						// ActualLevel gets a separate GameLevel object built from the same field
						// values as this item's gameLevel.
						GameState.ActualLevel = new GameLevel (gameLevel.Id, gameLevel.Name, gameLevel.Description, gameLevel.IconName, gameLevel.ImageName, gameLevel.IsLocked, gameLevel.Threshold, gameLevel.Weight, gameLevel.Width, gameLevel.Height);

						// The statuses are set before this event, so its listeners already see
						// Level_selected and Playng.
						Messenger<ActionButtons>.Invoke (RegisteredEvents.GUI_button_pressed.ToString (), ActionButtons.level);
				}
		}

}
