/*
 * Mirrors the sprite horizontally and narrows it on tall screens: 1136 by 640 gives a ratio of
 * 1.775, which is above 1.6, so the x scale becomes -0.77.
 */
using UnityEngine;

public class MakeSmaller4phone5 : MonoBehaviour {
    float screenHeightRatio;
	
	public void Start () {
        screenHeightRatio = (float)Screen.height / (float)Screen.width;
        if (screenHeightRatio > 1.6f) {
            gameObject.GetComponent<tk2dSprite>().scale = new Vector3(-.77f, 1, 1);
        } else {
            gameObject.GetComponent<tk2dSprite>().scale = new Vector3(-1, 1, 1);
        }
    }
}
