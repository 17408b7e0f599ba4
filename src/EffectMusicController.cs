/*
 * Plays short sound effects as one-shots from one persistent AudioSource that follows the main
 * camera. It uses the same first-instance-wins singleton scheme as the music controller. Only the
 * surviving instance loads the button click clip from Resources, and the effects setting switches
 * the volume between 0.5 and 0.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour {
	public static EffectMusicController Instance {

		get{
			if (instance == null) {
				instance = FindObjectOfType(typeof (EffectMusicController)) as EffectMusicController;
				if(instance == null)
				{
					instance = new GameObject("AudioController").AddComponent<EffectMusicController>();
				}
			}
			return instance;
		}
	}
	
	private static EffectMusicController instance;

	GameObject cameraTemp;
	private AudioSource audioSrc;
	AudioClip buttonAudioClip;
	void Awake(){
		
		// This runs before the duplicate check, so even a copy that is about to be destroyed looks
		// up the camera.
		cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");	
		
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			buttonAudioClip = Resources.Load("button_click") as AudioClip;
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
		// playOnAwake and the starting volume are set only when the AudioSource is added here.
		if (audioSrc == null) {
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			
			CheckSoundEffectState();
			
		}
	}
	
	public void Play(AudioClip clip){
		if (camera == null) {
			cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");	
		}
		gameObject.transform.position = cameraTemp.transform.position;
		// PlayOneShot lets effects overlap instead of replacing one another.
		audioSrc.PlayOneShot (clip);
	}
	
	public void Stop(){
		
		audioSrc.Stop ();	
	}
	
	public void PlayButtonAudio(){
		if (camera == null) {
			cameraTemp = GameObject.FindGameObjectWithTag ("MainCamera");	
		}
		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot (buttonAudioClip);
	}
	
	public void CheckSoundEffectState(){
		if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn) {
			audioSrc.volume = 0.5f;
		}else{
			audioSrc.volume = 0f;
		}
	}
}
