/*
 * Runs the screen flow of a session: title, then game, then ending, with a black overlay faded in
 * and out around each switch, plus pause, help and a sound toggle. Update watches the static level
 * timer. Once the timer goes negative, it ends the game once, merges the score into a stored
 * top-three table and moves to the ending screen. A restart reloads MainGame with isRestart
 * raised, so the new scene's Start skips the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class _GameControl : MonoBehaviour {

    public GameObject titleScene;
    public GameObject mainGame;

    public GameObject blackbord;

    public GameObject startButton;

    public GameObject Ending;
    public GameObject helpScene;

    public tk2dTextMesh[] text;

    public GameObject gameovertext;
    /// <summary>
    /// Both flags are static, so they outlive a scene reload; Start clears gameover for the new
    /// round.
    /// </summary>
    public static bool gameover = false;
    public static bool isRestart;

    public tk2dSlicedSprite soundpicture;

    /// <summary>
    /// Slots 0 to 2 hold the stored best three scores, and slot 3 holds the score just finished.
    /// </summary>
    int[] score = new int[4];

    public GameObject newRecord;

    public AudioClip UI_comfirm;
    public AudioClip login;
    public AudioClip bgm_ingame;
    public AudioClip bgm_result;
    public AudioClip UI_fail;

    public GameObject pauseBackground;
	void Start () {
        gameovertext.SetActive(false);
        gameover = false;
        CheckSound();
        BackgroundMusicController.Instance.Play(login);
        if (isRestart) {
            StartButton_Restart();
            isRestart = false;
        }

	}



	void Update () {

        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
            Application.Quit();
        }

        if (_MainGameControl.leveltime < 0.0f && !gameover) {

            EffectMusicController.Instance.Play(UI_fail);

            gameovertext.SetActive(true);
            score[3] = _MainGameControl.score;
            score[0] = PlayerPrefs.GetInt("13903_Best Score1");
            score[1] = PlayerPrefs.GetInt("13903_Best Score2");
            score[2] = PlayerPrefs.GetInt("13903_Best Score3");
            // Inserts the new score and shifts the lower ones down. For example, stored scores of
            // 100, 80 and 50 plus a new score of 90 give 100, 90, 80. A score below the third
            // changes nothing, and missing keys read as 0.
            if (score[3] >= score[2] && score[3] < score[1])
            {
                score[2] = score[3];
            }
            else if (score[3] >= score[1] && score[3] < score[0])
            {
                score[2] = score[1];
                score[1] = score[3];
            }
            else if (score[3] >= score[0])
            {
                newRecord.SetActive(true);
                score[2] = score[1];
                score[1] = score[0];
                score[0] = score[3];
            }
            text[0].text = score[0].ToString();
            text[1].text = score[1].ToString();
            text[2].text = score[2].ToString();
            text[3].text = _MainGameControl.score.ToString();
            PlayerPrefs.SetInt("13903_Best Score1", score[0]);
            PlayerPrefs.SetInt("13903_Best Score2", score[1]);
            PlayerPrefs.SetInt("13903_Best Score3", score[2]);
            // Setting gameover keeps this block from running again while the timer stays negative.
            gameover = true;

            StartCoroutine(GG());
        }
        // This runs every frame after time is up, which keeps input blocked for the rest of the
        // round.
        if (_MainGameControl.leveltime < 0.0f) {
            _Shoot.canBeClick = false;
        }

	}

    System.Collections.IEnumerator GG() {
        // After 2 seconds the overlay fades in, and the screens switch at 0.5 seconds, when the
        // overlay is fully dark.
        yield return new WaitForSeconds(2);
        ChangeBlackbord();
        BackgroundMusicController.Instance.Play(bgm_result);
        StartCoroutine(ChangeScene(mainGame, Ending));
    }

    void Share()
    {
        EasySDK.CallShare("我在游戏《爱情保卫战》中帮助了许多对单身帅哥靓妹找到了归宿，最高获得了" + PlayerPrefs.GetInt("13903_Best Score1").ToString() + "分，渣渣们！快来超过我吧！");
    }

	void HelpButton(){
		titleScene.SetActive (false);
		helpScene.SetActive (true);
	}
	
	void HelpButtonBack(){
		titleScene.SetActive (true);
		helpScene.SetActive (false);	
	}

    void Pause() {
        Time.timeScale = 0;
        _Shoot.canBeClick = false;
        pauseBackground.SetActive(true);
    }

    void Resum() {
        Time.timeScale = 1;
        _Shoot.canBeClick = true;
        pauseBackground.SetActive(false);
    }

    void GetTitleButton()
    {
        // timeScale persists across scene loads, so it is reset here in case the game was paused.
        Time.timeScale = 1;
        EffectMusicController.Instance.Play(UI_comfirm);
        // leveltime is static, so resetting it stops the reloaded scene from seeing the old
        // negative timer and ending at once.
        _MainGameControl.leveltime = 60;
        Application.LoadLevel("MainGame");
    }

    void RestartButton()
    {
        // timeScale must be reset first, because WaitRestart's WaitForSeconds would never finish
        // while the game is paused.
        Time.timeScale = 1;
        isRestart = true;
        iTween.ValueTo(blackbord, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject));
        StartCoroutine(WaitRestart());
        
    }

    System.Collections.IEnumerator WaitRestart() {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("MainGame");
    }



    void StartButton()
    {
        EffectMusicController.Instance.Play(UI_comfirm);
        BackgroundMusicController.Instance.Play(bgm_ingame);

        startButton.SetActive(false);

       
        ChangeBlackbord();
        StartCoroutine(ChangeScene(titleScene, mainGame));
    }

    void StartButton_Restart()
    {
        EffectMusicController.Instance.Play(UI_comfirm);
        BackgroundMusicController.Instance.Play(bgm_ingame);
        
        // The overlay starts fully dark to match the fade-in before the reload, then fades out
        // over 0.5 seconds.
        iTween.ValueTo(blackbord, iTween.Hash("from", 1, "to", 0, "time", 0.5f, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject));
        mainGame.SetActive(true);
        titleScene.SetActive(false);
    }

    /// <summary>
    /// Waits 0.5 seconds, the length of the fade-in, so the swap happens under a black overlay.
    /// </summary>
    System.Collections.IEnumerator ChangeScene(GameObject now,GameObject next) {
        yield return new WaitForSeconds(0.5f);
        now.SetActive(false);
        next.SetActive(true);
    }

    void ChangeBlackbord() {
        iTween.ValueTo(blackbord, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject));
        StartCoroutine("ChangeBack");
    }

    System.Collections.IEnumerator ChangeBack() {
        // Waits for the 0.5 second fade-in to end before fading back out, for a dark-and-back
        // cycle of one second.
        yield return new WaitForSeconds(0.5f);
        iTween.ValueTo(blackbord, iTween.Hash("from",1, "to", 0, "time", 0.5f, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject));

    }

    void OnUpdateTween(float value) {
        tk2dBaseSprite blackbordSprite = blackbord.GetComponent<tk2dBaseSprite>();

        // Only the alpha changes; the tween value runs from 0, transparent, to 1, opaque.
        blackbordSprite.color = new Color(blackbordSprite.color.r, blackbordSprite.color.g, blackbordSprite.color.b, value);

    }

    void SoundSwitch()
    {
        // Each setting is flipped separately, and then the icon is refreshed.
        PlayerPrefsController.Instance.ChangeBgMusicState();
        PlayerPrefsController.Instance.ChangeSoundEffectState();
        CheckSound();

    }

    void CheckSound()
    {

        // The icon follows only the background music setting.
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOff)
        {

            soundpicture.SetSprite("静音");

        }
        else
        {
            soundpicture.SetSprite("声音");
        }

    }
}
