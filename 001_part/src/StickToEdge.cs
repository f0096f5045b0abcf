/*
 * On Awake, moves the object horizontally to the left or right edge of the view, then inward by
 * inwardOffset. The camera is the last one whose culling mask includes the object's layer, or the
 * first camera if none does. The visible width is orthographicSize*2 times the screen aspect, and
 * the position is not updated after Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class StickToEdge : MonoBehaviour
{
	private Camera viewCamera;
	
	public bool leftEdge;
	
	public float inwardOffset;
	
	public StickToEdge()
	{
		leftEdge = true;
	}
	
	public virtual void Awake()
	{
		if (!viewCamera)
		{
			{
				int i = 0;
				Camera[] cameras = Camera.allCameras;
				for (int count = cameras.Length; i < count; ++i)
				{
					Camera item = cameras[i];
					
					if (((item.cullingMask >> (gameObject.layer & 0x1F)) & 0x1) == 1)
					{
						viewCamera = item;
					}
				}
			}
		}
		
		if (!viewCamera && Camera.allCameras.Length != 0)
		{
			viewCamera = Camera.allCameras[0];
		}

		if (viewCamera)
		{
			float screenWidth = Screen.width;
			
			float screenHeight = Screen.height;
			
			var aspect = screenWidth / screenHeight;
			
			var viewWidth = viewCamera.orthographicSize * 2 * aspect;
			
			var right = viewCamera.transform.position.x + viewWidth / 2;
			
			var left = viewCamera.transform.position.x - viewWidth / 2;
			
			if (!leftEdge)
			{
				var x = right - inwardOffset;
				var v = transform.position;
				v.x = x;
				transform.position = v;
			}
			else
			{
				var x = left + inwardOffset;
				var v = transform.position;
				v.x = x;
				transform.position = v;
			}
		}
	}
}
