/*
 * Moves the object up 8 units per second, independent of frame rate.
 */
using UnityEngine;

public class StarFX : MonoBehaviour {

		// Update is called once per frame
		public void Update () {
		
		transform.Translate(0,8 * Time.deltaTime,0);
	
	}
}
