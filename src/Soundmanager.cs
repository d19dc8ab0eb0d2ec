/*
 * Music and effects player that survives scene loads. It plays a one-shot clip for each placed
 * piece and swaps between menu and in-game music on game events, while its base class handles the
 * sound_switch volume fade.
 */
using UnityEngine;

public class SoundManager : BaseSoundBehaviour 
{
	public AudioClip PiecePlacedClip ;
	public AudioClip AudioMainMusic;
	public AudioClip InGameMusic;
	
	void Awake() 
	{
		DontDestroyOnLoad(this);
	}
	// Use this for initialization
	void Start () 
	{
		// Unity calls this class's Start and Update instead of the base ones they hide, so these
		// explicit base calls are what start and run the volume fade.
		base.Start();
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update();
	}

	#region events
		
	void OnEnable()
	{
	   addListener();
	   // This class's own private addListener registers the game events, and base.OnEnable
	   // separately registers sound_switch.
	   base.OnEnable();
	}
	
	void OnDisable()
	{
		removeListener();
		base.OnDisable();
	}
	
	private void piecePlaced(GameObject gameObject)
	{
		Debug.Log("Piece Placed in soundmanager fired");
		if(this.PiecePlacedClip != null)
		{
			// PlayOneShot layers the effect over the playing music without changing audio.clip.
			audio.PlayOneShot(this.PiecePlacedClip);
			Debug.Log("Play Sound Piece Placed");
		}
	}
	
	void OnGameLimitOver()
	{
		audio.Stop();
		audio.clip = AudioMainMusic;
		audio.Play();
		Debug.LogWarning("over");
	}
	
	void On_level_completed(GameLevel _gameLevel, int _int)
	{
		audio.Stop();
		audio.clip = AudioMainMusic;
		audio.Play();
		Debug.LogWarning("comp");
	}
	
	void OnButtonPressed(ActionButtons actionButton)
	{

		if(GameState.ActualGameStatus == GameStates.Playng 
			|| GameState.ActualGameStatus == GameStates.Pause_Paused 
			|| GameState.ActualGameStatus == GameStates.Pause_Start)
		{
			// The clip check keeps the track from restarting on every button press; the music only
			// changes when the wrong one is playing.
			if(audio.clip == AudioMainMusic)
			{
				
				audio.Stop();
				audio.clip = InGameMusic;
				audio.Play();
				
			}
		}

		else if(audio.clip == InGameMusic)
		{
			audio.Stop();
			audio.clip = AudioMainMusic;
			audio.Play();
		}
		
	}
	
	void MainMusic()
	{
		Debug.LogWarning("AudioMainMusic");
		audio.Stop();
		audio.clip = AudioMainMusic;
		audio.Play();
	}
	
	private void addListener()
	{
		Messenger<GameObject>.AddListener(RegisteredEvents.puzzle_piece_placed.ToString(),  piecePlaced);
		Messenger<ActionButtons>.AddListener(RegisteredEvents.GUI_button_pressed.ToString( ), OnButtonPressed);
		Messenger<GameLevel, int>.AddListener(RegisteredEvents.level_completed.ToString(), On_level_completed);
		Messenger.AddListener(RegisteredEvents.game_limitover.ToString(), OnGameLimitOver);
	}
	
	private void removeListener()
	{
		Messenger<GameObject>.RemoveListener(RegisteredEvents.puzzle_piece_placed.ToString(), piecePlaced);
		Messenger<ActionButtons>.RemoveListener(RegisteredEvents.GUI_button_pressed.ToString( ), OnButtonPressed);
		Messenger<GameLevel, int>.RemoveListener(RegisteredEvents.level_completed.ToString(), On_level_completed);
		Messenger.RemoveListener(RegisteredEvents.game_limitover.ToString(), OnGameLimitOver);
	}
	
	#endregion events
}
