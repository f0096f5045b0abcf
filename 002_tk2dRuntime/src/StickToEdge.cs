/*
 * On Awake, snaps this object horizontally to the left or right edge of a camera's orthographic
 * view, moved inward by inwardOffset, keeping its y and z.
 */
using UnityEngine;

public class StickToEdge : MonoBehaviour
{
	private Camera viewCamera = null;
	public float inwardOffset = 0;
	public bool leftEdge = true;

	void Awake ()
	{
		if (!viewCamera) {
			foreach (Camera cam in Camera.allCameras) {
				// Later matches overwrite earlier ones, so the last camera whose culling mask
				// includes this object's layer wins.
				if (((cam.cullingMask >> gameObject.layer) & 1) == 1) {
					viewCamera = cam;
				}
			}
		}
		if (!viewCamera && Camera.allCameras.Length > 0) {
			viewCamera = Camera.allCameras [0];	
		}
		if (viewCamera) {
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			float ratio = screenWidth / screenHeight;
			// Full view width is twice the orthographic size times the aspect ratio, e.g. size 5
			// at 1920x1080 gives 10 * 1.778, about 17.8 units.
			float width = viewCamera.orthographicSize * 2f * ratio;
			float rightEdge = viewCamera.transform.position.x + width / 2f;
			float leftEdgeX = viewCamera.transform.position.x - width / 2f;
			if (!leftEdge) {
				Vector3 newPos = new Vector3 (rightEdge - inwardOffset, transform.position.y, transform.position.z);
				transform.position = newPos;
			} else {
				Vector3 newPos = new Vector3 (leftEdgeX + inwardOffset, transform.position.y, transform.position.z);
				transform.position = newPos;	
			}
		}
	}
}
