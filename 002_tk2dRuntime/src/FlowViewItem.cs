/*
 * Turns its object around the Y axis in proportion to its horizontal distance from centerPoint,
 * recalculated each frame, and leaves its X and Z angles as they are.
 */
using UnityEngine;

public class FlowViewItem : MonoBehaviour
{
    public bool rotOnXAxis = false;
    public bool rotOnYAxis = false;
    public bool rotOnZAxis = false;
    public Vector3 centerPoint;
    public bool debugON = false;
    private Vector3 lastDist;
    /// <summary>
    /// This is degrees per unit of x offset: 45 spread over half the screen width, which is
    /// integer-divided first. At 480 pixels wide that gives 45/240 = 0.1875.
    /// </summary>
    private float ROT_RATE = 45f / (Screen.width / 2);
    
    private void Start()
    {
        //calcola per display formal
        float calc = (float)Screen.height / (float)Screen.width;
        // Screens taller than 1.6 times their width, such as 800 by 480, get the gentler 30-degree
        // rate.
        if (calc > 1.6f)
        {
            ROT_RATE = 30f / (Screen.width / 2);
        }
    }

    private void Update()
    {
        Vector3 distFromCenter = transform.position - centerPoint;
        if (rotOnYAxis)
        {
            float currentRotX = gameObject.transform.eulerAngles.x;
            float currentRotZ = gameObject.transform.eulerAngles.z;
            if (debugON)
            {
                Debug.Log("distFromCenter = " + distFromCenter);
                Debug.Log("newYRot: " + distFromCenter.x * ROT_RATE);
            }
            // The result is negated, so an offset of +2 at the 0.1875 rate gives a Y angle of
            // -0.375 degrees.
            gameObject.transform.eulerAngles = new Vector3(currentRotX, distFromCenter.x * ROT_RATE * -1, currentRotZ);
            lastDist = distFromCenter;
        }
    }
}
