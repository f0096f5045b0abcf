/*
 * While the object's local y is at most 250, it may move up each frame but is put back whenever it
 * moves down by 0.01 or more.
 */
using UnityEngine;
 
public class DontScrollDown : MonoBehaviour
{
	Vector3 lastPosition;
	Transform _transform;
	
	float maxY = 250;
	
	void Start ()
	{
		lastPosition = gameObject.transform.position;
		_transform = gameObject.transform;
	} 	
	
	void Update ()
	{
		Vector3 pos = _transform.position;
		
		if(_transform.localPosition.y <= maxY)
		{
			float deltaY = pos.y - lastPosition.y;
			if(deltaY >= .01)
			{
				_transform.position = pos;
			}
			else if(deltaY <= -.01)
			{
				_transform.position = lastPosition;
			}
			lastPosition = _transform.position;
		}
	}
}
