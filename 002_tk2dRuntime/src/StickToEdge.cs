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
				if (((cam.cullingMask >> gameObject.layer) & 1) == 1) {
					viewCamera = cam;
				}
			}
		}
		if (!viewCamera && Camera.allCameras.Length > 0) {
			viewCamera = Camera.allCameras [0];	
		}
		if (viewCamera) {
			float width1 = Screen.width;
			float height = Screen.height;
			float ratio = (float)width1 / (float)height;
			float width = viewCamera.orthographicSize * 2f * ratio;
			float rightEdge = viewCamera.transform.position.x + width / 2f;
			float leftEdge1 = viewCamera.transform.position.x - width / 2f;
			if (!leftEdge) {
				Vector3 newPos = new Vector3 (rightEdge - inwardOffset, transform.position.y, transform.position.z);
				transform.position = newPos;
			} else {
				Vector3 newPos = new Vector3 (leftEdge1 + inwardOffset, transform.position.y, transform.position.z);
				transform.position = newPos;	
			}
		}
	}
}
