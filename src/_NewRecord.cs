using UnityEngine;

public class _NewRecord : MonoBehaviour {
    private Vector3 speed = new Vector3(0.0f, 0.0f, 1.0f);
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Spins about the z axis at 30 degrees per second.
        transform.eulerAngles += speed * Time.deltaTime * 30;
	}
}
