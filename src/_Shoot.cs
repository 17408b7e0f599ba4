/*
 * Drives one pooled arrow from aim to hit. On enable, an arrow left of x = 700 registers itself
 * with _Bow, resets its flags and rolls a random sprite; the roll's half decides whether it is a
 * girl or a boy arrow. Update lets the player press inside a small box, drag the arrow within a
 * vertical band and release it, which fires it toward a fixed point and enables its collider. The
 * first trigger contact compares the arrow's kind with the target's tag and adjusts beatcount,
 * score and leveltime on _MainGameControl before recycling the arrow. The static canBeClick is
 * shared by every arrow and by _MainGameControl.
 */
using UnityEngine;

public class _Shoot : MonoBehaviour
{
    public _ScoreMove addScore;
    public _ScoreMove plusScore;
    public bool isClicked;
    public int spriteIndex;
    private bool canBeHit;
    public static bool canBeClick;
    public GameObject parent;

    private Vector3 InputScreenPosition;
    private Vector3 shootDir;
    private Vector3 changePosition = new Vector3(0, 0, 10);
    /// <summary>
    /// Launch aim point: the arrow flies from wherever it was dragged toward this point.
    /// </summary>
    private Vector3 originalPoint = new Vector3(0, -260, 0);

    /// <summary>
    /// Set on each enable and cleared by the first trigger contact, so only one collision per
    /// activation can score.
    /// </summary>
    private bool first;
    private bool girl;

    public AudioClip bow;
    public AudioClip yes;
    public AudioClip no;
    public AudioClip deeeeerrrr;

    // Use this for initialization
    void Start()
    {
        addScore.CreatePool();
        plusScore.CreatePool();
    }

    void OnEnable()
    {
        transform.parent = parent.transform;
        first = true;
        rigidbody.Sleep();
        // Only instances left of x = 700 are set up; the same check gates Update.
        if (transform.position.x < 700f)
        {
            _Bow.arrow = gameObject;
            isClicked = false;
            canBeHit = false;
            canBeClick = true;
            // Random.Range with ints excludes 10, so each roll from 0 to 9 maps to one sprite.
            // Rolls 0 to 4 set girl and rolls 5 to 9 clear it, and spriteIndex equals the roll and
            // is passed to _BabyFly.Fly.
            switch (Random.Range(0, 10))
            {
                case 0:
                    girl = true;
                    spriteIndex = 0;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-7");
                    break;
                case 1:
                    girl = true;
                    spriteIndex = 1;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-8");
                    break;
                case 2:
                    girl = true;
                    spriteIndex = 2;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-12");
                    break;
                case 3:
                    girl = true;
                    spriteIndex = 3;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-10");
                    break;
                case 4:
                    girl = true;
                    spriteIndex = 4;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-11");
                    break;
                case 5:
                    girl = false;
                    spriteIndex = 5;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-13");
                    break;
                case 6:
                    girl = false;
                    spriteIndex = 6;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-14");
                    break;
                case 7:
                    girl = false;
                    spriteIndex = 7;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-15");
                    break;
                case 8:
                    girl = false;
                    spriteIndex = 8;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-16");
                    break;
                case 9:
                    girl = false;
                    spriteIndex = 9;
                    gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-17");
                    break;
            }
        }
    }

    void ClickDown()
    {
        isClicked = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // A girl arrow matches a Boy target and a boy arrow matches a Girl target. A match gives
        // 100 points, one beat and one second of time capped at 60, so 58.5 becomes 60. A mismatch
        // takes 50 points and 7 seconds, floored at 0 points and 0.1 seconds, so a score of 30
        // becomes 0 and 5 seconds becomes 0.1.
        if (first)
        {
            if (girl)
            {
                if (other.tag == "Boy" && canBeHit == true)
                {
                    EffectMusicController.Instance.Play(yes);
                    // Disabling the target's collider stops further trigger contacts on it, so a
                    // second arrow cannot score on it.
                    other.gameObject.collider.enabled = false;
                    addScore.Spawn(transform.position);
                    _MainGameControl.beatcount += 1;
                    _MainGameControl.score += 100;
                    if (_MainGameControl.leveltime <= 58)
                    {
                        _MainGameControl.leveltime += 1f;
                    }
                    else
                    {
                        _MainGameControl.leveltime = 60;
                    }
                    other.gameObject.GetComponent<_BabyFly>().Fly(spriteIndex);
                    this.Recycle();
                }
                if (other.tag == "Girl" && canBeHit == true)
                {
                    EffectMusicController.Instance.Play(no);
                    other.gameObject.collider.enabled = false;
                    plusScore.Spawn(transform.position);
                    if (_MainGameControl.score > 50)
                    {
                        _MainGameControl.score -= 50;
                    }
                    else
                    {
                        _MainGameControl.score = 0;
                    }
                    if (_MainGameControl.leveltime > 7)
                    {
                        _MainGameControl.leveltime -= 7;
                    }
                    else
                    {
                        _MainGameControl.leveltime = 0.1f;
                    }
                    other.gameObject.GetComponent<_BabyFly>().Fly(spriteIndex);
                    this.Recycle();
                }

            }
            else
            {
                if (other.tag == "Girl" && canBeHit == true)
                {
                    EffectMusicController.Instance.Play(yes);
                    other.gameObject.collider.enabled = false;
                    addScore.Spawn(transform.position);
                    _MainGameControl.beatcount += 1;
                    _MainGameControl.score += 100;
                    if (_MainGameControl.leveltime <= 58)
                    {
                        _MainGameControl.leveltime += 1f;
                    }
                    else
                    {
                        _MainGameControl.leveltime = 60;
                    }
                    other.gameObject.GetComponent<_BabyFly>().Fly(spriteIndex);
                    this.Recycle();
                }
                if (other.tag == "Boy" && canBeHit == true)
                {
                    EffectMusicController.Instance.Play(no);
                    other.gameObject.collider.enabled = false;
                    plusScore.Spawn(transform.position);
                    if (_MainGameControl.score > 50)
                    {
                        _MainGameControl.score -= 50;
                    }
                    else
                    {
                        _MainGameControl.score = 0;
                    }
                    if (_MainGameControl.leveltime > 7)
                    {
                        _MainGameControl.leveltime -= 7;
                    }
                    else
                    {
                        _MainGameControl.leveltime = 0.1f;
                    }
                    other.gameObject.GetComponent<_BabyFly>().Fly(spriteIndex);
                    this.Recycle();
                }
            }
            // Cleared even when the other object has neither tag, which ends scoring for this
            // arrow.
            first = false;
        }

    }
    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < 700f)
        {
            InputScreenPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Releasing after a press launches the arrow toward originalPoint at 7 times the
            // offset; an arrow dragged to (30, -400) gets velocity (-210, 980) in x and y.
            // canBeClick then goes false for every arrow and the factory flag is raised.
            if (isClicked && Input.GetKeyUp(KeyCode.Mouse0) && (!canBeHit))
            {
                EffectMusicController.Instance.Play(deeeeerrrr);
                rigidbody.WakeUp();
                isClicked = false;
                shootDir = originalPoint - transform.position;
                rigidbody.velocity = shootDir * 7;
                canBeHit = true;
                canBeClick = false;
                _ArrowFactory.shouldCreat = true;
            }
            // A press counts only while canBeClick and gameStart are set and the pointer is inside
            // the box from -50 to 50 in x and -300 to -200 in y.
            if (canBeClick && _MainGameControl.gameStart && Input.GetKeyDown(KeyCode.Mouse0))
            {
                if ((InputScreenPosition.x < 50f && InputScreenPosition.x > -50f) && (InputScreenPosition.y > -300f && InputScreenPosition.y < -200f))
                {
                    isClicked = true;
                }
            }
            // An arrow that leaves the play area below y = -690 or beyond x = -600 or 600 is
            // recycled.
            if ((transform.position.y < -690f) || ((transform.position.x < -600f) || (transform.position.x > 600f)))
            {
                this.Recycle();
            }
            // The collider stays off while aiming, so the arrow cannot trigger hits before launch.
            if (!canBeHit)
            {
                collider.enabled = false;
            }
            else
            {
                collider.enabled = true;
            }
            if (isClicked && !canBeHit)
            {
                rigidbody.Sleep();
                // While held, the arrow follows the pointer in x, with y clamped between -460 and
                // -261; a pointer at y = -200 puts it at -261.
                if (InputScreenPosition.y < -261f && InputScreenPosition.y > -460f)
                {
                    transform.position = InputScreenPosition + changePosition;
                }
                else
                    if (InputScreenPosition.y >= -261f)
                    {
                        InputScreenPosition.y = -261f;
                        transform.position = InputScreenPosition + changePosition;
                    }
                    else
                        if (InputScreenPosition.y <= -460f)
                        {
                            InputScreenPosition.y = -460f;
                            transform.position = InputScreenPosition + changePosition;
                        }
            }
        }
    }
}
