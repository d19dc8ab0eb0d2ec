/*
 * Drives a timer label. A set_timer message resets it and, by game mode, starts either a count-up
 * Timer from now or a CountDown of the given seconds. FixedUpdate advances the time only in Playng
 * and shows it in Playng and both pause states; when play stops it banks the time so play resumes
 * from there. A countdown reaching zero sends game_limitover during play or game_goto_next_level
 * in a pause state. level_reset returns the timer to Unsetted, which stops all updates.
 */
using System;
using UnityEngine;

public class ICTimer : MonoBehaviour {
	
	private float startTime, storedTime;
	private bool isToStoreTime;
	private float time;
	public float AutoTimeType, StartTime;
	public UITimerTypes TimerType = UITimerTypes.Unsetted;
	UILabel TimerLabel;
		
	// Use this for initialization
	void Start () {

		TimerLabel = gameObject.transform.GetComponent<UILabel>();
		if( TimerLabel == null){
			Debug.LogError("Label not found!");
		}
		Init();
	}
	
	private void Init () {
		TimerType = UITimerTypes.Unsetted;
		time = 0;
		startTime = 0;
		storedTime = 0;
		isToStoreTime = false;
	}
	
	void FixedUpdate () {
		
		if(TimerType == UITimerTypes.Unsetted) {
			return;
		}
		if(GameState.ActualGameStatus == GameStates.Playng ||
			GameState.ActualGameStatus == GameStates.Pause_Paused || 
			GameState.ActualGameStatus == GameStates.Pause_Start){

			switch(TimerType){			
				case UITimerTypes.Timer: 
					
					if(GameState.ActualGameStatus == GameStates.Playng){
						
						// On the first playing step after a pause, the shown time becomes the new
						// base and the clock restarts from now. With 40 s shown, a pause, then a
						// resume at Time.time 100: 100 - 100 + 40 = 40, counting on from there.
						if(isToStoreTime)
						{
							storedTime = time;
							startTime = Time.time;
							isToStoreTime = false;
						}
						time = Time.time - startTime + storedTime;
					}
					else{
						isToStoreTime = true;
					}

					TimerLabel.text = FormatTime(time);
					break;
				case UITimerTypes.CountDown:
					
					if(GameState.ActualGameStatus == GameStates.Playng){
						
						if(isToStoreTime)
						{
							storedTime = time;
							startTime = Time.time;
							isToStoreTime = false;
						}
						// With 30 s left and a resume at Time.time 200, this reads 200 - now + 30,
						// so 10 s later it shows 20.
						time = startTime - Time.time + storedTime;
					}
					else{
						isToStoreTime = true;
					}
					
					if(time <= 0 ) {
						time = 0;
						if(GameState.ActualGameStatus == GameStates.Playng){
							startTime = 0;
							Messenger.Invoke(RegisteredEvents.game_limitover.ToString());
						}
						else {
							startTime = 0;
							Messenger.Invoke(RegisteredEvents.game_goto_next_level.ToString());
						}
					}
					
					TimerLabel.text = FormatTime(time, true);
					break;
			}
		}
		
	}
	
	private string FormatTime (float fTime)
	{		
		return FormatTime(fTime, false);		
	}
	private string FormatTime (float fTime, bool withMilliseconds)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(fTime);
		// The countdown shows tenths, taken from the first digit of the zero-padded milliseconds,
		// so 65.432 s gives "01'05''4". Hours are dropped, so the minutes wrap after 59.
		if(withMilliseconds)
			return (string.Format("{1:D2}'{2:D2}''{3:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds.ToString("000").Substring(0, 1)));
		else
			return (string.Format("{1:D2}'{2:D2}''", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds));
	}
	
	private void OnStartPlay(){
		
	}
	
	private void OnStartGameStandard()
	{
		startTime = Time.time;
		TimerType = UITimerTypes.Timer;		
	}
	
	private void OnStartGameAttack(float timeLeft)
	{
		// A countdown keeps its end moment in startTime, which FixedUpdate takes as the base on
		// its first run, and the time left in time, which a pause before play banks.
		startTime = Time.time + timeLeft;
		time = timeLeft;
		TimerType = UITimerTypes.CountDown;
	}
	
	private void OnSetTimer(float timeLeft){
		Init();
		
		switch(GameState.ActualGameMode){
			case(GameModes.Game_Standard): 
				Debug.LogWarning("init timer standard");
				OnStartGameStandard();
				break;
			case (GameModes.Game_TimeAttack): 
				Debug.LogWarning("init timer countdown");
				OnStartGameAttack(timeLeft);
				break;
		}
	}
	
	void OnEnable()
	{
		Debug.Log("OnEnable in Timer");
		Messenger<float>.AddListener(RegisteredEvents.set_timer.ToString(), OnSetTimer);
		Messenger.AddListener(RegisteredEvents.level_reset.ToString(), Init);
	}

	void OnDisable()
	{
		Debug.Log("OnDisable in Timer");
		Messenger<float>.RemoveListener(RegisteredEvents.set_timer.ToString(), OnSetTimer);
		Messenger.RemoveListener(RegisteredEvents.level_reset.ToString(), Init);
	}
}
