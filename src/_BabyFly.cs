/*
 * Drives one pooled falling figure. While it is not flying, it sinks at a random speed and rocks
 * from side to side. It returns to the pool after it drops below y -250 while x is above -400, or
 * once Fly has lifted it away. OnEnable resets its state on every spawn from the pool.
 */
using UnityEngine;

public class _BabyFly : MonoBehaviour
{

    public float Speed;
    public GameObject beHit;
    public GameObject parent;
    Vector3 changeAngles = new Vector3(0, 0, 10);
    Vector3 changeLeftAngles = new Vector3(0, 0, -10);
    Vector3 changeRightAngles = new Vector3(0, 0, 10);
    Vector3 hitPosition = new Vector3(40, 0, 0);
    bool flying;
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// MoveBy lifts the figure 2000 units over 3 seconds and then calls Movecomplete, which
    /// recycles it. Setting flying stops the falling and rocking in Update.
    /// </summary>
    public void Fly(int spriteIndex) {
        iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0, 2000, 0), "time", 3, "easetype", iTween.EaseType.easeInSine, "oncomplete", "Movecomplete", "oncompletetarget", gameObject));
        flying = true;
        transform.localPosition -= hitPosition;
        // Indices 0 to 9 pick the overlay sprite; any other index keeps whatever sprite the
        // overlay last had.
        switch (spriteIndex)
        {
            case 0:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-7");
                break;
            case 1:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-8");
                break;
            case 2:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-12");
                break;
            case 3:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-10");
                break;
            case 4:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-11");
                break;
            case 5:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-13");
                break;
            case 6:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-14");
                break;
            case 7:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-15");
                break;
            case 8:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-16");
                break;
            case 9:
                beHit.gameObject.GetComponent<tk2dSprite>().SetSprite("游戏界面-17");
                break;
        }

        beHit.SetActive(true);
    }

    void Movecomplete() {
        ObjectPoolExtensions.Recycle(this);
    }


   

    void OnEnable() {
        gameObject.collider.enabled = true;
        transform.parent = parent.transform;
        flying = false;
        beHit.SetActive(false);
        // This is the integer Range, so the fall speed is 50 to 149 units per second.
        Speed = Random.Range(50, 150);
    }
    void Update()
    {
        if (gameObject.transform.position.y < -250)
        {
            
            if (gameObject.transform.position.x > -400)
            {
                ObjectPoolExtensions.Recycle(this);
            }
        }

        if (!flying) 
        {
            gameObject.transform.Translate(Vector3.down * Time.deltaTime * Speed);
            gameObject.transform.eulerAngles += changeAngles * Time.deltaTime;
        }
        // eulerAngles.z is reported in 0 to 360, so a tilt of +15 to +20 degrees reads 15..20 and
        // a tilt of -15 to -20 reads 340..345. Crossing either band reverses the 10 degrees per
        // second turn, so the figure swings between roughly ±15 and ±20 degrees.
        if(gameObject.transform.eulerAngles.z>15)
            if (gameObject.transform.eulerAngles.z < 20)
            {
                changeAngles = changeLeftAngles;
            }
        
        if (gameObject.transform.eulerAngles.z < 345)
         if (gameObject.transform.eulerAngles.z > 340)
            {
                changeAngles = changeRightAngles;
            }
    }
}
