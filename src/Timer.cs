/*
 * Shows game time as GUIText: a stopwatch in standard mode and a countdown in time-attack mode.
 * Init picks the type from GameState.ActualGameMode and records the start time; FixedUpdate then
 * recomputes the value from Time.time each step. Pauses are handled by saving the value reached
 * and restarting from it on resume. A countdown that reaches zero raises game_limitover while
 * playing, or game_goto_next_level in the pause states.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
		private float startTime;
		private float storedTime;
		private bool  isToStoreTime;
		private float time;

		public float AutoTimeType;
		public float StartTime;
		public TimerTypes TimerType;
	
		public Font MidFont;
		public Material MidMaterial;
	
		public Font BigFont;
		public Material BigMaterial;
	
		// Use this for initialization
		void Start ()
		{
				Init();
		}

		void Init() 
		{
				chargeResource ();
				time = 0.0f;
				storedTime = 0.0f;
				isToStoreTime = false;

				// Any game mode other than the two below leaves the type Unsetted, and FixedUpdate
				// then does nothing.
				TimerType = TimerTypes.Unsetted;

				if (GameState.ActualGameMode == GameModes.Game_Standard) {
						TimerType = TimerTypes.Timer;
				} else if (GameState.ActualGameMode == GameModes.Game_TimeAttack) {
						TimerType = TimerTypes.CountDown;
				}

				switch (TimerType) {
				case TimerTypes.Timer:
						Debug.LogWarning("init timer standard");
						OnStartGameStandard ();
						break;
				case TimerTypes.CountDown:
					Debug.LogWarning("init timer countdown");
					OnStartGameAttack ();
					break;
				}
		}
	
		// Update is called once per frame
		void FixedUpdate ()
		{		
				if (TimerType == TimerTypes.Unsetted) {
						return;
				}

				// Outside Playng, Pause_Paused and Pause_Start the display stays frozen at its
				// last text.
				if (GameState.ActualGameStatus != GameStates.Playng && 
					GameState.ActualGameStatus != GameStates.Pause_Paused &&
					GameState.ActualGameStatus != GameStates.Pause_Start) {
						return;
				}

				switch (TimerType) {
				case TimerTypes.Timer:
						if (GameState.ActualGameStatus == GameStates.Playng) {
								// Suppose the game pauses for 5 s after 10 s of play; on resume
								// storedTime becomes 10 and startTime the current time, so the
								// display continues from 10 and the pause isn't counted.
								if (isToStoreTime) {
										storedTime = time;
										startTime = Time.time;
										isToStoreTime = false;
								}

								time = (Time.time - startTime) + storedTime;
						} else {
								isToStoreTime = true;
						}

						guiText.text = FormatTime (time);
						break;

				case TimerTypes.CountDown:
						if (GameState.ActualGameStatus == GameStates.Playng) {
								if (isToStoreTime) {
										storedTime = time;
										startTime = Time.time;
										isToStoreTime = false;
								}

								// With StartTime 60 set at 5 s, startTime is 65, so at 20 s time
								// is 45; after a resume, startTime is the current time and
								// storedTime the value left, so the count keeps falling from
								// there.
								time = (startTime -  Time.time) + storedTime;
						} else {
								isToStoreTime = true;
						}						

						// The value is clamped so a negative time never shows, and the event is
						// raised on every step that reaches here at zero.
						if (time <= 0) {
								time = 0;

								if (GameState.ActualGameStatus == GameStates.Playng) {
									Messenger.Invoke (RegisteredEvents.game_limitover.ToString ());
								} else {
									Messenger.Invoke (RegisteredEvents.game_goto_next_level.ToString ());
								}
						}

						guiText.text = FormatTime (time, true);
						break;
				}
		}

		string FormatTime (float fTime)
		{
				return FormatTime (fTime, false);
		}

		/// <summary>
		/// Only minutes and seconds are shown, and the hours at index 0 are ignored; 75.4 s gives
		/// "01.15", or "01.15.4" with the first millisecond digit.
		/// </summary>
		string FormatTime (float fTime, bool withMilliseconds)
		{
				TimeSpan t = TimeSpan.FromSeconds (fTime);
				
				if (withMilliseconds) {
						return string.Format ("{1:D2}.{2:D2}.{3:D2}",
				                      t.Hours,
				                      t.Minutes,
				                      t.Seconds,
				                      t.Milliseconds.ToString("000").Substring(0, 1));
				} else {
						return string.Format ("{1:D2}.{2:D2}",
				                      t.Hours,
				                      t.Minutes,
				                      t.Seconds,
				                      t.Milliseconds);
				}
				
				
		}

		void chargeResource ()
		{
				DeviceTypes deviceType = ResourcesManager.GetDeviceType ();
				switch (deviceType) {
				case DeviceTypes.Tablet:
						guiText.font = BigFont;
						guiText.material = BigMaterial;
						// GUIText positions are in viewport space, so tablets place the timer near
						// the top and phones near the bottom.
						transform.position = new Vector3 (0.3896658f, 0.892f, 0.1f);
						break;
				case DeviceTypes.Phone:
						guiText.font = MidFont;
						guiText.material = MidMaterial;
						transform.position = new Vector3 (0.455f, 0.018f, 0.1f);
						break;
				}
		}

		private void OnStartGameStandard ()
		{
				TimerType = TimerTypes.Timer;
				startTime = Time.time;
		}

		private void OnStartGameAttack ()
		{
				TimerType = TimerTypes.CountDown;
				// startTime is set in the future so that startTime minus Time.time begins at
				// StartTime seconds.
				startTime = Time.time + StartTime;
				time = StartTime;
		}

		private void OnSetTimer (float timeLeft)
		{
				StartTime = timeLeft;
				// Re-runs the whole Init, so setting a new time also clears the stored time and
				// restarts the timer for the current mode.
				Init();
		}

		void OnEnable ()
		{
				Debug.Log ("OnEnable in Timer");
				Messenger.AddListener (RegisteredEvents.game_start_type_standard.ToString (), OnStartGameStandard);
				Messenger.AddListener (RegisteredEvents.game_start_type_timeattack.ToString (), OnStartGameAttack);
				Messenger<float>.AddListener (RegisteredEvents.set_timer.ToString (), OnSetTimer);
				Messenger.AddListener (RegisteredEvents.level_reset.ToString (), Init);

		}
		void OnDisable ()
		{
				Debug.Log ("OnDisable in Timer");
				Messenger.RemoveListener (RegisteredEvents.game_start_type_standard.ToString (), OnStartGameStandard);
				Messenger.RemoveListener (RegisteredEvents.game_start_type_timeattack.ToString (), OnStartGameAttack);
				Messenger<float>.RemoveListener (RegisteredEvents.set_timer.ToString (), OnSetTimer);
				Messenger.RemoveListener (RegisteredEvents.level_reset.ToString (), Init);
		}

}
