/*
 * Plays the Sound clip whenever any GUI_button_pressed event is broadcast. The listener is added
 * in OnEnable and removed in OnDisable, so a disabled object stays silent and leaves no handler
 * registered.
 */
using UnityEngine;

public class EventSoundCode : BaseSoundBehaviour {

	public RegisteredEvents Event;
	public AudioClip Sound;

	// Use this for initialization
	private new void Start ()
	{
	    base.Start();
	}
	
	// Update is called once per frame
	private new void Update () {
        base.Update();
	}

    /// <summary>
    /// The pressed button value is not checked, so every button broadcast plays the same clip.
    /// </summary>
    private void PlaySound(ActionButtons actionButton)
    {
        Debug.LogWarning("Sound.");
        // PlayOneShot lets quick presses overlap rather than cutting off the previous sound.
        audio.PlayOneShot(Sound);
    }

    protected new void OnEnable()
    {
        addListener();
        base.OnEnable();
    }

    protected new void OnDisable()
    {
        removeListener();
        base.OnDisable();
    }

    private void addListener()
    {
        Messenger<ActionButtons>.AddListener(RegisteredEvents.GUI_button_pressed.ToString(), PlaySound);
    }

    private void removeListener()
    {
        Messenger<ActionButtons>.RemoveListener(RegisteredEvents.GUI_button_pressed.ToString(), PlaySound);
    }


}
