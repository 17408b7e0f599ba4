/*
 * Holds the music, sound-effect and review settings in memory, backed by PlayerPrefs integer keys.
 * The first access to Instance loads them and writes a default for any missing key. Each toggle
 * method flips a value and persists it. For audio, it also tells the matching audio controller to
 * apply the new value at once.
 */
using UnityEngine;

public class PlayerPrefsController {
	
	private const string Game_BGMusicState = "13750_Game_BGMusicState";
	public AudioState bgMusicState;
	
	private const string Game_SoundEffectState = "13750_Game_SoundEffectState";
	public AudioState soundEffectState;
	
	private const string Game_ReviewState = "13750_Game_ReviewState";
	public ReviewState reviewState;

	private static PlayerPrefsController instance;
	public static PlayerPrefsController Instance {
		get {
			if (instance == null) {
				instance = new PlayerPrefsController();
				
				// Settings are loaded once, on first access; later reads use the cached fields.
				instance.GetAllPrefs();
			}
			return instance;
		}
	}
	
	private void GetAllPrefs(){
		// Each missing key is written with its default (music and effects on, review off), so the
		// key exists on later runs.
		if(PlayerPrefs.HasKey(Game_BGMusicState)){
			bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState,(int)AudioState.turnOn);
		}else{
			bgMusicState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);
		}
		
		if(PlayerPrefs.HasKey(Game_SoundEffectState)){
			soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState,(int)AudioState.turnOn);
		}else{
			soundEffectState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_SoundEffectState,(int)soundEffectState);
		}
		
		if(PlayerPrefs.HasKey(Game_ReviewState)){
			reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState,(int)ReviewState.Off);
		}else{
			reviewState = ReviewState.Off;
			PlayerPrefs.SetInt(Game_ReviewState,(int)reviewState);
		}
	}
	
	public void ChangeBgMusicState(){
		if (bgMusicState == AudioState.turnOn) {
			bgMusicState = AudioState.turnOff;
		}else{
			bgMusicState = AudioState.turnOn;
		}
		
		PlayerPrefs.SetInt (Game_BGMusicState, (int)bgMusicState);
		//根据设置了的bg状态调整bg音乐的状态
		BackgroundMusicController.Instance.CheckBGMusicState();
	}
	
	public void ChangeSoundEffectState(){
		if (soundEffectState == AudioState.turnOn) {
			soundEffectState = AudioState.turnOff;
		}else{
			soundEffectState = AudioState.turnOn;
		}
		
		Debug.Log(soundEffectState);
		
		PlayerPrefs.SetInt (Game_SoundEffectState, (int)soundEffectState);
		
		//根据设置的soundEffect的状态调整soundeffe声音大小
		EffectMusicController.Instance.CheckSoundEffectState();
	}
	
	public void ChangeReviewState(){
		
		// This is one-way: only Off becomes On, and a second call changes nothing.
		if (reviewState == ReviewState.Off) {
			reviewState = ReviewState.On;
			PlayerPrefs.SetInt (Game_ReviewState, (int)reviewState);
		}
	}
}
