using UnityEngine;

public class _ShowText : MonoBehaviour {
    public tk2dTextMesh[] texts;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
        // The slots are fixed: 0 level, 1 hits over target, 2 score; the array needs at least
        // three entries.
        texts[0].text = _MainGameControl.level.ToString();
        texts[1].text = _MainGameControl.beatcount.ToString() + "/" + _MainGameControl.target.ToString();
        texts[2].text = _MainGameControl.score.ToString();
	}
}
