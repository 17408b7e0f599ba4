/*
 * Pools each baby prefab, then endlessly spawns random ones at a random x from -300 to 299 and a
 * height of 600.
 */
using UnityEngine;
using System.Collections;

public class _BabyFactory : MonoBehaviour {

    public _BabyFly[] babys;
    float creatTime;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < babys.Length; i++) {
            ObjectPoolExtensions.CreatePool<_BabyFly>(babys[i]);
        }
        Creat();
	}


    void Creat() {
        StartCoroutine(RealCreat());
    }

    System.Collections.IEnumerator RealCreat() {
        while (true) {
            yield return new WaitForSeconds(creatTime);
            ObjectPoolExtensions.Spawn<_BabyFly>(babys[Random.Range(0, babys.Length)], new Vector3(Random.Range(-300, 300), 600, 0));
            // Range(3, 5) yields 3 or 4. At level 1 that number is the wait in seconds, and higher
            // levels shorten it, never below 1.5 seconds.
            creatTime = Random.Range(3, 5)/_MainGameControl.level;
            if (creatTime < 1.5f) {
                creatTime = 1.5f;
            }
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
