/*
 * Keeps the music and sound flags in PlayerData and shows a matching on/off object pair for each.
 * Start shows one object of each pair from the stored flags. The four handlers only set a flag and
 * raise saveNow; they leave the visible objects as they are.
 */
using UnityEngine;

public class settingsController : MonoBehaviour {
	
	public GameObject musicOnGO;
	public GameObject musicOffGO;
	
	
	public GameObject soundOnGO;
	public GameObject soundOffGO;
	
	public void enableMusic(){
		
		PlayerData.data.GAME_music_enabled = true;
		
		PlayerData.data.saveNow = true;
		
	}
	
	public void disableMusic(){
		
		
		PlayerData.data.GAME_music_enabled = false;
		
		PlayerData.data.saveNow = true;
	}
	
	
	public void enableSounds(){
		
		PlayerData.data.GAME_sounds_enabled = true;
		
		PlayerData.data.saveNow = true;
	}
	
	
	public void disableSounds(){
		
		PlayerData.data.GAME_sounds_enabled = false;
		
		PlayerData.data.saveNow = true;
	}
	
	/// <summary>
	/// Runs once, so later flag changes do not swap the objects here.
	/// </summary>
	void Start(){
		
		if (PlayerData.data.GAME_music_enabled){	
			
			musicOnGO.SetActive(true);
			musicOffGO.SetActive(false);
			
		}else {
			
			musicOnGO.SetActive(false);
			musicOffGO.SetActive(true);
			
		}

		
		if (PlayerData.data.GAME_sounds_enabled){	
			
			soundOnGO.SetActive(true);
			soundOffGO.SetActive(false);
			
		}else {
			
			soundOffGO.SetActive(true);
			soundOnGO.SetActive(false);
			
		}
		
		
	}
}
