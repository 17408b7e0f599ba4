/*
 * Runs the level loop through static fields that _Shoot and _ShowText also read and write.
 * Enabling the object plays a ready-go intro that ends by setting gameStart. After that, Update
 * counts leveltime down and scales timeLine to the remaining share of 60 seconds. When beatcount
 * reaches target, Update shows the time bonus and calls LevelClear, which stops the timer and
 * shows the level-up panel; LevelUp then starts the next level. The bonus is added to score only
 * when the bonus text finishes moving.
 */
using System.Collections;
using UnityEngine;

public class _MainGameControl : MonoBehaviour
{

    public static bool gameStart = false;
    private Vector3 lineScale = new Vector3(1, 1, 1);
    public tk2dTextMesh timeScore;
    private Vector3 timeScoreOriginalPosition = new Vector3(0, 250, 0);
    public GameObject ready;
    public GameObject go;
    public GameObject timeLine;


    /// <summary>
    /// Start resets this shared state to level 1, a target of 3, zero beats and zero score.
    /// </summary>
    public static int level;
    public static int target;
    public static int beatcount;
    public static int score;
    public static float leveltime = 60;
    public float timeLength;
    public GameObject levelUp;
    public GameObject levelUpButton;
    public AudioClip V_ready;
    public AudioClip gameClear;

    void Start()
    {
        level = 1;
        target = 3;
        beatcount = 0;
        score = 0;
        leveltime = 60;
        StartCoroutine(ReadyGoMusic());
    }

    IEnumerator ReadyGoMusic()
    {
        yield return new WaitForSeconds(0.5f);
        EffectMusicController.Instance.Play(V_ready);
    }

    void OnAwake()
    {
        leveltime = 60;
    }

    /// <summary>
    /// Increments level and adds 3 to target, so level 2 needs 6 hits and level 3 needs 9;
    /// beatcount and the 60-second timer reset, and arrows can be clicked again.
    /// </summary>
    void LevelUp()
    {

        levelUp.SetActive(false);
        _Shoot.canBeClick = true;
        level++;
        target += 3;
        beatcount = 0;
        leveltime = 60;
        gameStart = true;

    }

    void LevelClear()
    {
        EffectMusicController.Instance.Play(gameClear);
        gameStart = true;
        levelUp.SetActive(true);
        levelUpButton.SetActive(false);
        _Shoot.canBeClick = false;
        StartCoroutine(levelUpButtonAppear());
        iTween.ValueTo(timeLine, iTween.Hash("from", timeLine.transform.localScale.x, "to", 0, "time", 1f, "onupdate", "onupdatetargettimeLine", "onupdatetarget", gameObject));
    }

    void onupdatetargettimeLine(float value)
    {
        lineScale.x = value;
        timeLine.transform.localScale = lineScale;
    }

    IEnumerator levelUpButtonAppear()
    {

        yield return new WaitForSeconds(1f);
        levelUpButton.SetActive(true);
    }

    void OnEnable()
    {
        gameStart = false;
        StartCoroutine(ReadyGo());
    }
    /// <summary>
    /// The intro takes about 2.5 seconds: ready pops in and slides left, then go pops in, bounces
    /// from 1 to 0.8 and back, and slides right. gameStart stays false until the end, so the timer
    /// and arrow presses wait for it.
    /// </summary>
    IEnumerator ReadyGo()
    {
        yield return new WaitForSeconds(0.5f);
        iTween.ValueTo(ready, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "ReadyOnUpdateTween", "onupdatetarget", gameObject));
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(ready, new Vector3(-600, 0, 0), 0.4f);
        yield return new WaitForSeconds(0.4f);
        ready.SetActive(false);
        iTween.ValueTo(go, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "GoOnUpdateTween", "onupdatetarget", gameObject));
        yield return new WaitForSeconds(0.3f);
        iTween.ValueTo(go, iTween.Hash("from", 1, "to", 0.8, "time", 0.1f, "onupdate", "GoOnUpdateTween", "onupdatetarget", gameObject));
        yield return new WaitForSeconds(0.1f);
        iTween.ValueTo(go, iTween.Hash("from", 0.8, "to", 1, "time", 0.1f, "onupdate", "GoOnUpdateTween", "onupdatetarget", gameObject));
        yield return new WaitForSeconds(0.3f);
        iTween.MoveBy(go, new Vector3(600, 0, 0), 0.4f);
        yield return new WaitForSeconds(0.4f);
        go.SetActive(false);
        gameStart = true;
    }
    void ReadyOnUpdateTween(float value)
    {
        ready.transform.localScale = new Vector3(value, value, value);
    }
    void GoOnUpdateTween(float value)
    {
        go.transform.localScale = new Vector3(value, value, value);
    }

    /// <summary>
    /// Runs when the bonus text finishes moving. The bonus uses the integer part of leveltime, so
    /// 42.7 seconds left gives 42 * 20 = 840 points; then the timer and the bar drop to zero.
    /// </summary>
    void Movecomplete()
    {
        timeScore.gameObject.SetActive(false);
        score += (int)leveltime * 20;
        leveltime = 0;
        lineScale.x = leveltime;
        timeLine.transform.localScale = lineScale;
    }

    void OnUpdateTween(float value)
    {
        timeScore.gameObject.transform.localScale = new Vector3(value, value, 1);
    }

    void Update()
    {
        // Checked before the countdown. gameStart is cleared right after LevelClear, so this fires
        // once per level and the timer freezes.
        if (gameStart && beatcount == target)
        {
            timeScore.text = "+" + (int)leveltime * 20;
            timeScore.gameObject.transform.position = timeScoreOriginalPosition;
            timeScore.gameObject.SetActive(true);
            iTween.MoveBy(timeScore.gameObject, iTween.Hash("amount", new Vector3(200, 150, 0), "time", 1.0f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "Movecomplete", "oncompletetarget", gameObject));
            iTween.ValueTo(timeScore.gameObject, iTween.Hash("from", 2, "to", 0, "time", 1.0f, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject));
            LevelClear();
            gameStart = false;
        }

        if (gameStart)
        {
            leveltime = leveltime - Time.deltaTime;
            // Bar scale is the remaining fraction, so 30 seconds left gives 0.5; negative values
            // leave the bar as it was.
            timeLength = leveltime / 60;
            if (timeLength >= 0)
            {
                lineScale.x = timeLength;
                timeLine.transform.localScale = lineScale;
            }
        }
    }
}
