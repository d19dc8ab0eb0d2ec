using UnityEngine;

/// <summary>
/// Fades the volume toward targetVolume a little each frame.
/// </summary>
public class BaseSoundBehaviour : MonoBehaviour
{
	float targetVolume;
	
	// Use this for initialization
	protected void Start ()
	{
		targetVolume = audio.volume;
	}
	
	// Update is called once per frame
	protected void Update ()
	{
		if (audio.volume == targetVolume)
		{
			return;
		}
	
		// SmoothStep at t 0.15 covers about 6% of the remaining gap per frame; from 1 toward 0 the
		// first step gives about 0.94.
		audio.volume = Mathf.SmoothStep(audio.volume, targetVolume, 0.15f);
	}

	private void SoundSwitch()
	{
		//inverte il volume del suono, se supera .5 lo setta a 0 e viceversa (sound switch)
		if(audio.volume > .5)
		{
			targetVolume = 0;
		}
		else
		{
			targetVolume = 1;
		}
	}
	
	protected void OnEnable()
	{
		addListener();
	}
	
	protected void OnDisable()
	{
		removeListener();
	}

	private void addListener()
	{
		Messenger.AddListener(RegisteredEvents.sound_switch.ToString(), SoundSwitch);
	}
	
	private void removeListener()
	{
		Messenger.RemoveListener(RegisteredEvents.sound_switch.ToString(), SoundSwitch);
	}
}
