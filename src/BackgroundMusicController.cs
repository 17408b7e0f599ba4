/*
 * Keeps one looping background-music AudioSource alive across scene loads. The first controller to
 * wake, or one that the Instance getter creates, becomes the singleton, and later copies destroy
 * themselves. Muting works by setting the volume, so the track keeps playing silently.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour {
	public static BackgroundMusicController Instance {
		get{
			if (instance == null) {
				instance = FindObjectOfType(typeof (BackgroundMusicController)) as BackgroundMusicController;
				if(instance == null)
				{
					instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
				}
			}
			return instance;
		}
	}
	
	private static BackgroundMusicController instance;

	private AudioSource audioSrc;
	float volume;
	
	void Awake(){
		Debug.Log("awake+++++++BackgroundMusicController");
		// A copy that arrives with a newly loaded scene is destroyed before Setup, so the first
		// instance keeps playing.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else if(instance != this){
			Destroy(gameObject);
			return;
		}
		
		Setup ();
	}
	
	private void Setup(){
		
		if(audioSrc == null){
			audioSrc = gameObject.GetComponent<AudioSource>();
		}
		// Loop, playOnAwake and the starting volume are set only when the AudioSource is added
		// here.
		if (audioSrc == null) {
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			CheckBGMusicState();
		}
	}
	
	public void Play(AudioClip clip){
		
		if (!audio.isPlaying) {
			ChangePositionAndLoud();
			
			audioSrc.clip = clip;
			audioSrc.Play ();
			
		}else{
			ChangePositionAndLoud();
			
			// If the same clip is already playing, it is left running rather than restarted.
			if(audio.clip != clip){
				audioSrc.Stop();
				audioSrc.clip = clip;
				audioSrc.Play();
			}
		}
	}
	public void ChangePositionAndLoud(){
		GameObject cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");	
		gameObject.transform.position = cameraTemp.transform.position;
		
		if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			
			if(Application.loadedLevelName == "GameScene"){
				
				
				audioSrc.volume = 0.4f;
				
				
			}else{
				
				audioSrc.volume = 0.4f;
				
				
			}
			volume = audioSrc.volume;
		}
	}
	public void ChangePosition(){
		GameObject cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");	
		gameObject.transform.position = cameraTemp.transform.position;
	}
	
	public void CheckBGMusicState(){
		if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			// Zero means ChangePositionAndLoud has remembered nothing yet, so 0.3 is used; after
			// that, unmuting restores 0.4.
			if(volume == 0){
				audioSrc.volume = 0.3f;
			}else{
				audioSrc.volume = volume;
			}
		}else{
			audioSrc.volume = 0f;
		}
	}
}
