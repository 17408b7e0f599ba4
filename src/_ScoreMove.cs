/*
 * Animates a pooled floating score label each time it is enabled. Alpha is reset to 1, and if the
 * object sits right of x = -500 it moves down 200 units over one second. Meanwhile a coroutine
 * fades it out during the second half of that second. When the move completes the object is
 * recycled, and when the fade completes alpha is restored to 1 for the next use.
 */
using UnityEngine;

public class _ScoreMove : MonoBehaviour
{
    private tk2dTextMesh main;

    // Use this for initialization
    void Start()
    {
    }

    void Awake()
    {
    }

    void OnEnable()
    {
        main = gameObject.GetComponent<tk2dTextMesh>();
        main.color = new Color(main.color.r, main.color.g, main.color.b, 1f);
        if (transform.position.x > -500f)
        {
            iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0, -200, 0), "time", 1.0f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "Movecomplete", "oncompletetarget", gameObject));
            StartCoroutine(ChangeValue());
        }
    }

    System.Collections.IEnumerator ChangeValue()
    {
        yield return new WaitForSeconds(0.5f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.5f, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject, "oncomplete", "Movecomplete2", "oncompletetarget", gameObject));
    }

    void Movecomplete2()
    {
        main.color = new Color(main.color.r, main.color.g, main.color.b, 1f);
    }

    void Movecomplete()
    {
        this.Recycle();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnUpdateTween(float value)
    {
        main.color = new Color(main.color.r, main.color.g, main.color.b, value);
    }
}
