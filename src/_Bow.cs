/*
 * Poses the bow each frame from the arrow that the static field points at. While that arrow's
 * _Shoot reports isClicked, the visible arrow sits at the bow centre (0, -260) and is aimed along
 * the drag. Two string sprites stretch from the bow tips at x ±120 to the dragged arrow.
 * Otherwise, or when no arrow is set, the arrow and strings return to their rest pose.
 */
using UnityEngine;

public class _Bow : MonoBehaviour {

    public static GameObject arrow;
    public GameObject realArrow;
    public GameObject leftLine;
    public GameObject rightLine;
    Vector3 arrowOriginalPoint = new Vector3(0, -225, 0);
    Vector3 arrowOriginalAngle = new Vector3(0, 0, 0);
    Vector3 arrowAngle = new Vector3(0, 0, 0);
    Vector3 originalPoint = new Vector3(0, -260, 0);
    Vector3 leftPoint = new Vector3(-120, -260, 0);
    Vector3 rightPoint = new Vector3(120, -260, 0);
    Vector3 originalAngle = new Vector3(0, 0, 1);
    Vector3 leftAngle = new Vector3(0, 0, 1);
    Vector3 rightAngle = new Vector3(0, 0, 1);
    Vector3 originalScale = new Vector3(1, 1, 1);
    Vector3 leftLineScale = new Vector3(1, 1, 1);
    Vector3 rightLineScale = new Vector3(1, 1, 1);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (arrow != null)
        {
            if (arrow.GetComponent<_Shoot>().isClicked)
            {

                realArrow.transform.position = originalPoint;
                if (arrow.transform.position.y <= originalPoint.y)
                {
                    // When the arrow is at or below the centre, z = -atan(dx/dy), and 180/3.14
                    // converts it to degrees. An arrow at (0, -360) gives z = 0. If dy is 0, the
                    // float division gives infinity, so atan returns ±90 degrees instead of
                    // throwing.
                    arrowAngle.z = -Mathf.Atan((arrow.transform.position.x - originalPoint.x) / (arrow.transform.position.y - originalPoint.y)) * 180 / 3.14f;

                    realArrow.transform.eulerAngles = arrowAngle;
                }
                else
                {
                    // Above the centre the same angle is turned by 180 degrees, so dragging to (0,
                    // -160) gives z = 180.
                    arrowAngle.z = 180 - Mathf.Atan((arrow.transform.position.x - originalPoint.x) / (arrow.transform.position.y - originalPoint.y)) * 180 / 3.14f;

                    realArrow.transform.eulerAngles = arrowAngle;
                }
                // Scale 1 matches a length of 273 units. For an arrow at (0, -360), the left tip
                // is sqrt(120² + 100²) ≈ 156 away. That gives a scale of about 0.57, an angle of
                // atan(-100/120) ≈ -40 degrees and a midpoint of (-60, -310).
                leftLineScale.x = (Mathf.Sqrt((arrow.transform.position.y - leftPoint.y) * (arrow.transform.position.y - leftPoint.y) + (arrow.transform.position.x - leftPoint.x) * (arrow.transform.position.x - leftPoint.x))) / 273;
                leftLine.transform.localScale = leftLineScale;
                leftAngle.z = Mathf.Atan((arrow.transform.position.y - leftPoint.y) / (arrow.transform.position.x - leftPoint.x)) * 180 / 3.14f;
                leftLine.transform.position = (arrow.transform.position + leftPoint) / 2;
                leftLine.transform.eulerAngles = leftAngle;

                // This mirrors the left string: for the same arrow, dx = -120 and dy = -100 give
                // about +40 degrees.
                rightLineScale.x = (Mathf.Sqrt((arrow.transform.position.y - rightPoint.y) * (arrow.transform.position.y - rightPoint.y) + (arrow.transform.position.x - rightPoint.x) * (arrow.transform.position.x - rightPoint.x))) / 273;
                rightLine.transform.localScale = rightLineScale;
                rightAngle.z = Mathf.Atan((arrow.transform.position.y - rightPoint.y) / (arrow.transform.position.x - rightPoint.x)) * 180 / 3.14f;
                rightLine.transform.position = (arrow.transform.position + rightPoint) / 2;
                rightLine.transform.eulerAngles = rightAngle;
            }
            else
            {
                // Rest pose: the arrow sits upright at (0, -225), and both strings sit at the bow
                // centre with z of 1 degree and unit scale.
                realArrow.transform.position = arrowOriginalPoint;
                realArrow.transform.eulerAngles = arrowOriginalAngle;
                leftLine.transform.position = rightLine.transform.position = leftLine.transform.position = originalPoint;
                leftLine.transform.eulerAngles = rightLine.transform.eulerAngles = leftLine.transform.eulerAngles = originalAngle;
                leftLine.transform.localScale = rightLine.transform.localScale = leftLine.transform.localScale = originalScale;
            }
        }
        else
        {
            realArrow.transform.position = arrowOriginalPoint;
            realArrow.transform.eulerAngles = arrowOriginalAngle;
            leftLine.transform.position = rightLine.transform.position = leftLine.transform.position = originalPoint;
            leftLine.transform.eulerAngles = rightLine.transform.eulerAngles = leftLine.transform.eulerAngles = originalAngle;
            leftLine.transform.localScale = rightLine.transform.localScale = leftLine.transform.localScale = originalScale;
        }
	}
}
