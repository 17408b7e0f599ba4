/*
 * Spawns one pooled arrow at (0, -260, 0) half a second after the static shouldCreat flag becomes
 * true, starting with one raise at Start. Update clears the flag at once, so each raise yields
 * exactly one spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class _ArrowFactory : MonoBehaviour {
    public static bool shouldCreat;
    public _Shoot arrow;
	// Use this for initialization
	void Start () {
        shouldCreat = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (shouldCreat)
        {
            StartCoroutine(ChangeShouldCreat());
            shouldCreat = false;
        }
	}

    System.Collections.IEnumerator ChangeShouldCreat() {
        yield return new WaitForSeconds(0.5f);
        ObjectPoolExtensions.Spawn<_Shoot>(arrow, new Vector3(0, -260, 0));
    }
}
