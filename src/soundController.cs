/*
 * Keeps one AudioSource in step with the player's music or sound setting, and can fade it out on
 * request. Sources that play on awake are synced in Awake, the others in Start. After that, Update
 * re-syncs once a second, and on every frame during the first second of play. soundBlendOut lowers
 * the volume to zero, stops the source and puts back the volume it had before.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class soundController : MonoBehaviour {
	
	/// <summary>
	/// These flags tie this source to the matching PlayerData toggle; with neither set, this script
	/// never enables or disables the source.
	/// </summary>
	public bool music;
	public bool sounds;
	
	private AudioSource myAudio;
	
	/// <summary>
	/// Time of the last periodic re-sync in Update.
	/// </summary>
	private float refreshTimer;
	private float volumeOriginal;
	
	private bool doSoundBlendOut;

    public void soundBlendOut()
    {

        if (myAudio != null)
        {

            // The volume at call time is kept and restored after the fade; a second call mid-fade
            // keeps the volume from before the fade.
            if (doSoundBlendOut == false) volumeOriginal = myAudio.volume;
            doSoundBlendOut = true;

        }

    }
	
	/// <summary>
	/// Enables the source when its toggle is on and disables it when off, writing only on a change;
	/// with both flags set, the sounds toggle is applied last and wins.
	/// </summary>
	private void enableDisableAudio() {
	
		if (music == true && PlayerData.data.GAME_music_enabled == true && myAudio.enabled == false) {
			
			myAudio.enabled = true;
			
		}
		else if (music == true && PlayerData.data.GAME_music_enabled == false && myAudio.enabled == true) {
			
			myAudio.enabled = false;
			
		}
		
		if (sounds == true && PlayerData.data.GAME_sounds_enabled == true && myAudio.enabled == false) {
			
			myAudio.enabled = true;
			
		} 
		else if (sounds == true && PlayerData.data.GAME_sounds_enabled == false && myAudio.enabled == true) {
			
			myAudio.enabled = false;
			
		}
	
	}
	
	private void Awake() {
		
		myAudio = gameObject.GetComponent<AudioSource>();
		
		if (myAudio != null && myAudio.playOnAwake == true) {
			
			enableDisableAudio();
			
		}
		
	}
	
	// Use this for initialization
	void Start () {

        doSoundBlendOut = false;
        
		refreshTimer = Time.time;
		
		// Disable or Enable Audio when isn't playonawake
		if (myAudio != null && myAudio.playOnAwake == false) {
			
			enableDisableAudio();
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Sound Random Fade Out (jump etc)
		if (doSoundBlendOut == true)
		{
			
			// Volume drops by about one unit per second, so a source at 0.5 falls silent in
			// roughly half a second.
			myAudio.volume -= Time.smoothDeltaTime * 1f;
			
			if (myAudio.volume <= 0) {
				
				myAudio.Stop();
				myAudio.volume = volumeOriginal;
				doSoundBlendOut = false;
			}

		}
		
		// Time.time below 1 forces a re-sync on every frame of the first game second.
		if ((myAudio != null && refreshTimer + 1f < Time.time) || Time.time < 1f) {
		 
			if (music == true && PlayerData.data.GAME_music_enabled == true && myAudio.enabled == false) {
				
				myAudio.enabled = true;
				
			}
			
			if (sounds == true && PlayerData.data.GAME_sounds_enabled == true && myAudio.enabled == false && myAudio != null) {
				
				myAudio.enabled = true;
				
			}
			else if ((music == true && PlayerData.data.GAME_music_enabled == false) || (sounds == true && PlayerData.data.GAME_sounds_enabled == false)) {
				
				// Either governing toggle being off silences the source, so with both flags set,
				// one disabled toggle is enough.
				myAudio.enabled = false;
				
			}
			
			refreshTimer = Time.time;
			
		}
		
	}
	
}
