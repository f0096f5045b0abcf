/*
 * Drags objectToScroll with mouse or touch, lets it coast with decaying velocity, and keeps it
 * between the edge-marker objects. MouseDown records where the touch started. MouseMove shifts the
 * content by the change in hit point and stores the total touch offset in scrollDelta. MouseUp
 * puts the pane's own transform back. While nothing is captured, Update resizes the pane to the
 * screen edges and applies scrollDelta each frame. Grab, release and scroll events are sent by
 * name both to a target object and to every object with a tag.
 */
using System;
using UnityEngine;

[Serializable]
public class ScrollPane : MonoBehaviour
{
	/// <summary>
	/// Content moved by dragging and coasting; when null, input is still captured and events still
	/// fire, but nothing moves.
	/// </summary>
	public GameObject objectToScroll;
	
	/// <summary>
	/// The world x of this marker limits rightward movement; when it is null, the content's own x
	/// is used instead.
	/// </summary>
	public GameObject leftEdgeObject;
	
	/// <summary>
	/// The world x of this marker limits leftward movement; when it is null, the content's own x is
	/// used instead.
	/// </summary>
	public GameObject rightEdgeObject;

	public GameObject topEdgeObject;

	public GameObject bottomEdgeObject;
	
	/// <summary>
	/// When false, the three mouse handlers return at once, but Update still fits the pane and
	/// coasts.
	/// </summary>
	public bool isEnabled;
	
	public bool horizontalScrolling;
	
	public bool verticalScrolling;
	
	/// <summary>
	/// Both offsets are world units measured inward from the camera's visible edge, and they apply
	/// only when the matching stick flag is set.
	/// </summary>
	public bool stickToLeft;
	
	public int leftStickOffset;
	
	public bool stickToRight;
	
	public int rightStickOffset;
	
	public Vector2 contentArea;
	
	/// <summary>
	/// Captured in Start after StickToEdges runs. These are the pane bounds used for clamping, and
	/// MouseUp restores them.
	/// </summary>
	private Vector3 startScale;
	
	private Vector3 startPosition;
	
	/// <summary>
	/// True between MouseDown and MouseUp; while it is set, Update neither refits the pane nor
	/// coasts.
	/// </summary>
	private bool didCapture;
	
	/// <summary>
	/// The hit point from the last MouseDown or MouseMove; each move shifts the content by the
	/// difference from this point.
	/// </summary>
	private Vector3 lastHitPoint;
	
	private Vector2 touchStart;
	
	/// <summary>
	/// Velocity used for coasting, scaled by Time.deltaTime when applied. During a drag it holds
	/// the total touch offset from touchStart, not the change per move.
	/// </summary>
	private Vector2 scrollDelta;
	
	/// <summary>
	/// Per-frame multiplier on scrollDelta, so decay depends on frame rate: 0.9 leaves about 35%
	/// after ten frames. If left at 0, coasting stops on the first frame.
	/// </summary>
	public float decelRate;
	
	private int scrollerIndex;
	
	/// <summary>
	/// Picked in Start as the last camera whose culling mask includes this object's layer;
	/// StickToEdges gives its CameraScissor the pane's rectangle.
	/// </summary>
	private Camera scrollCamera;
	
	/// <summary>
	/// For each event, the function name is sent to its target and to every object with its tag.
	/// The argument is passed only when non-empty, and an empty tag or function disables that
	/// route.
	/// </summary>
	public GameObject onScrollTarget;
	
	public string onScrollTag;
	
	public string onScrollFunction;
	
	public string onScrollArgument;
	
	public GameObject onGrabTarget;
	
	public string onGrabTag;
	
	public string onGrabFunction;
	
	public string onGrabArgument;
	
	public GameObject onReleaseTarget;
	
	public string onReleaseTag;
	
	public string onReleaseFunction;
	
	public string onReleaseArgument;
	
	public ScrollPane()
	{
		isEnabled = true;
		horizontalScrolling = true;
	}
	
	/// <summary>
	/// The camera loop keeps the last match, not the first. StickToEdges runs before startScale and
	/// startPosition are read, so the stored bounds are the fitted ones.
	/// </summary>
	public virtual void Start()
	{
		if (!scrollCamera)
		{
			{
				int i = 0;
				Camera[] cameras = Camera.allCameras;
				for (int count = cameras.Length; i < count; ++i)
				{
					Camera item = cameras[i];
					
					if (((item.cullingMask >> gameObject.layer) & 1) == 1)
					{
						scrollCamera = item;
					}
				}
			}
		}
		
		StickToEdges();
		startScale = gameObject.transform.localScale;
		startPosition = gameObject.transform.position;
	}
	
	public virtual void Update()
	{
		if (!didCapture)
		{
			StickToEdges();
			perpetualMotion();
		}
	}
	
	/// <summary>
	/// Decays scrollDelta, moves the content by it, and bounces at the limits by reversing the
	/// velocity and cutting it to 30%.
	/// </summary>
	public virtual void perpetualMotion()
	{
		float magn = scrollDelta.magnitude;
		
		if (magn > 0.01f || !(magn >= 0.01f))
		{
			scrollDelta.x *= decelRate;
			scrollDelta.y *= decelRate;
			
			if (!verticalScrolling)
			{
				scrollDelta.y = 0;
			}
			
			if (objectToScroll)
			{
				if (horizontalScrolling)
				{
					float contentX = objectToScroll.transform.position.x;
					float paneLeft = startPosition.x - startScale.x / 2;
					float paneRight = startPosition.x + startScale.x / 2;
					float rightLimit = contentX;
					float leftLimit = contentX;
					
					if (leftEdgeObject)
					{
						leftLimit = leftEdgeObject.transform.position.x;
					}
					
					if (rightEdgeObject)
					{
						rightLimit = rightEdgeObject.transform.position.x;
					}
					
					float rightRoom = rightLimit - paneRight;
					
					if (!(rightRoom >= 0))
					{
						rightRoom = 0;
					}
					
					// The horizontal limits are tested against the velocity itself: a leftward
					// speed larger than the right marker's remaining room is reversed at 30% of
					// its size.
					if (!(scrollDelta.x * -1 <= rightRoom))
					{
						scrollDelta.x *= -0.3f;
					}
					
					float leftRoom = paneLeft - leftLimit;
					
					if (!(leftRoom >= 0))
					{
						leftRoom = 0;
					}
					
					if (!(scrollDelta.x <= leftRoom))
					{
						scrollDelta.x = leftRoom;
						scrollDelta.x *= -0.3f;
					}
					
					// The move is applied after clamping, so this frame already uses the reversed
					// or capped velocity.
					float newX = objectToScroll.transform.position.x + scrollDelta.x * Time.deltaTime;
					
					Vector3 v3 = objectToScroll.transform.position;
					
					v3.x = newX;
					objectToScroll.transform.position = v3;
				}
				
				// Vertical movement is applied first and clamped afterwards. The limits read the
				// localPosition of the markers and the content, unlike the world-space horizontal
				// limits.
				if (verticalScrolling)
				{
					float newY = objectToScroll.transform.position.y + scrollDelta.y * Time.deltaTime;
					Vector3 v4 = objectToScroll.transform.position;
					v4.y = newY;
					
					objectToScroll.transform.position = v4;
					
					float floorY = 0;
					
					if (topEdgeObject)
					{
						// With no top marker the floor stays at 0. For example, a top marker at
						// local y -40 gives a floor of 40.
						floorY = -topEdgeObject.transform.localPosition.y;
					}
					
					if (!(objectToScroll.transform.localPosition.y >= floorY))
					{
						Vector3 v5 = objectToScroll.transform.localPosition;
						v5.y = floorY;
						
						objectToScroll.transform.localPosition = v5;
						scrollDelta.y *= -0.3f;
					}
					
					if (bottomEdgeObject)
					{
						float bottomY = bottomEdgeObject.transform.localPosition.y;
						float paneHeight = startScale.y;
						
						// Example: a bottom marker at local y -300 with a pane height of 200 gives
						// bottomLimit = -100, so local y may not go above 100.
						float bottomLimit = bottomY + paneHeight;
						
						if (!(objectToScroll.transform.localPosition.y <= -bottomLimit))
						{
							Vector3 v6 = objectToScroll.transform.localPosition;
							v6.y = -bottomLimit;
							
							objectToScroll.transform.localPosition = v6;
							scrollDelta.y *= -0.3f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// params[0] is the touch position and params[1] the world hit point. startPosition is
	/// refreshed here, so clamping follows the pane if it has moved since Start. The pane itself is
	/// set to a fixed 580 by 800 size at the origin until MouseUp restores it.
	/// </summary>
	public virtual void MouseDown(Vector3[] @params)
	{
		if (!isEnabled)
		{
			return;
		}
		
		Vector2 touchPos = new Vector2(@params[0].x, @params[0].y);
		Vector3 hitPoint = @params[1];

		touchStart = touchPos;
		didCapture = true;
		lastHitPoint = hitPoint;
		
		startPosition = gameObject.transform.position;
		
		gameObject.transform.localScale = new Vector3(580, 800, 1);
		gameObject.transform.position = new Vector3(0,0,0);
		
		SendOnGrab();
		
		MouseProjector.CaptureMouse(gameObject);
		MouseProjector.DidNotHandleInput();
	}
	
	/// <summary>
	/// The pane is restored only while a capture is active, but release events and the
	/// MouseProjector calls happen on every mouse-up.
	/// </summary>
	public virtual void MouseUp(Vector3[] @params)
	{
		if (!isEnabled)
		{
			return;
		}
		
		Vector2 touchPos = new Vector2(@params[0].x, @params[0].y);
		Vector3 hitPoint = @params[1];
		bool holding = @params[2].x > 0;
		
		if (didCapture)
		{
			didCapture = false;
			
			gameObject.transform.localScale = startScale;
			gameObject.transform.position = startPosition;
		}
		
		SendOnRelease();
		
		MouseProjector.ReleaseMouse(gameObject);
		MouseProjector.DidNotHandleInput();
	}

	/// <summary>
	/// Acts only while params[2].x is positive and a MouseDown has captured. The content moves by
	/// the hit-point step, clamped to the same marker limits as coasting but applied to the
	/// position step rather than a velocity.
	/// </summary>
	public virtual void MouseMove(Vector3[] @params)
	{	
		if (!isEnabled)
		{
			return;
		}
		
		Vector2 touchPos = new Vector2(@params[0].x, @params[0].y);
		Vector3 hitPoint = @params[1];
		bool holding = @params[2].x > 0;
		bool doubleTouch = @params[3].x > 0;
		Vector2 scrollVector = @params[4];
		
		if (holding && didCapture)
		{
			Vector3 step = hitPoint - lastHitPoint;
			
			step.z = 0;
			
			Vector2 touchOffset = touchPos - touchStart;
			
			scrollDelta = touchPos - touchStart;
			
			if (!verticalScrolling)
			{
				touchOffset.y = 0;
				scrollDelta.y = 0;
				step.y = 0;
			}
			
			if (objectToScroll)
			{
				var distance = touchOffset.magnitude;
				
				// This is measured from touchStart, not per move, so once a drag passes 20 units
				// the call repeats on every later move.
				if (distance > 20)
				{
					MouseProjector.CancelChildReleases(gameObject);
				}
				
				if (horizontalScrolling)
				{
					float contentX = objectToScroll.transform.position.x;
					float paneLeft = startPosition.x - startScale.x / 2;
					float paneRight = startPosition.x + startScale.x / 2;
					float rightLimit = contentX;
					float leftLimit = contentX;
					
					if (leftEdgeObject)
					{
						leftLimit = leftEdgeObject.transform.position.x;
					}
					
					if (rightEdgeObject)
					{
						rightLimit = rightEdgeObject.transform.position.x;
					}
					
					float rightRoom = rightLimit - paneRight;
					
					if (!(rightRoom >= 0))
					{
						rightRoom = 0;
					}
					
					// Example: with the pane spanning -5..5 and the right marker at 8, rightRoom = 3, so
					// a step of -5 is cut to -3.
					if (!(step.x * -1 <= rightRoom))
					{
						step.x = -rightRoom;
					}
					
					float leftRoom = paneLeft - leftLimit;
					
					if (!(leftRoom >= 0))
					{
						leftRoom = 0;
					}
					
					// The mirror case on the left: a rightward step may not exceed how far the
					// pane's left side lies right of the left marker. If the marker is already
					// past that side, the limit is 0.
					if (!(step.x <= leftRoom))
					{
						step.x = leftRoom;
					}
					
					float newX = objectToScroll.transform.position.x + step.x;
					Vector3 v3 = objectToScroll.transform.position;
					v3.x = newX;
					
					objectToScroll.transform.position = v3;
				}
				
				if (verticalScrolling)
				{
					float newY = objectToScroll.transform.position.y + step.y;
					Vector3 v4 = objectToScroll.transform.position;
					v4.y = newY;
					
					objectToScroll.transform.position = v4;

					float floorY = 0;
					
					if (topEdgeObject)
					{
						floorY = -topEdgeObject.transform.localPosition.y;
					}
					
					if (!(objectToScroll.transform.localPosition.y >= floorY))
					{
						Vector3 v5 = objectToScroll.transform.localPosition;
						v5.y = floorY;
						
						objectToScroll.transform.localPosition = v5;
					}
					
					if (bottomEdgeObject)
					{
						float bottomY = bottomEdgeObject.transform.localPosition.y;
						float paneHeight = startScale.y;
						
						float bottomLimit = bottomY + paneHeight;
						
						if (!(objectToScroll.transform.localPosition.y <= -bottomLimit))
						{
							Vector3 v6 = objectToScroll.transform.localPosition;
							v6.y = -bottomLimit;
							objectToScroll.transform.localPosition = v6;
						}
					}
				}
			}
			
			lastHitPoint = hitPoint;
			SendOnScroll();
		}
		
		MouseProjector.DidNotHandleInput();
	}

	/// <summary>
	/// Fits the pane horizontally to the visible width of the camera that renders its layer,
	/// falling back to the first camera. The width is orthographicSize*2*aspect: size 5 on a
	/// 1024x768 screen gives about 13.33, so the edges sit at ±6.67 around the camera's x. For each
	/// side, the edge is the camera edge moved inward by its offset when sticking is on, and
	/// otherwise the pane's current side. The pane is then re-centred and resized between the two
	/// edges.
	/// </summary>
	private void StickToEdges()
	{
		Camera viewCamera = null;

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
			
			float aspect = screenWidth / screenHeight;
			
			float viewWidth = viewCamera.orthographicSize * 2 * aspect;
			
			float viewRight = viewCamera.transform.position.x + viewWidth / 2;
			
			float viewLeft = viewCamera.transform.position.x - viewWidth / 2;
			
			float paneLeft = viewLeft + leftStickOffset;
			
			if (!stickToLeft)
			{
				paneLeft = transform.position.x - transform.localScale.x / 2;
			}
			
			float paneRight = viewRight - rightStickOffset;
			
			if (!stickToRight)
			{
				paneRight = transform.position.x + transform.localScale.x / 2;
			}
			
			float centerX = paneLeft + (paneRight - paneLeft) / 2;
			Vector3 v = transform.position;
			v.x = centerX;
			transform.position = v;
			
			float width = paneRight - paneLeft;
			Vector3 v2 = transform.localScale;
			v2.x = width;
			transform.localScale = v2;
			
			if (scrollCamera)
			{
				var scissor = (CameraScissor)scrollCamera.GetComponent(typeof(CameraScissor));
				
				if (scissor)
				{
					Rect rect = new Rect();
					
					// This equals the pane's left side as a fraction of the visible width, counted
					// from the camera's left edge, only when the camera sits at x 0.
					rect.x = (viewWidth / 2 + paneLeft) / viewWidth;
					
					rect.width = (paneRight - paneLeft) / viewWidth;
					
					
					float paneTop = transform.position.y + transform.localScale.y / 2;
					
					float paneBottom = transform.position.y - transform.localScale.y / 2;
					
					rect.y = (384f + paneBottom) / 768;
					
					rect.height = (paneTop - paneBottom) / 768;
					
					scissor.scissorRect = rect;
					scissor.OnPreRender();
				}
			}
		}
	}
	
	
	/// <summary>
	/// This overload takes three arguments. A missing target or empty func sends nothing, and an
	/// empty arg sends without a parameter. func and arg must not be null, because their Length is
	/// read.
	/// </summary>
	public virtual void SendMessage(GameObject target, string func, string arg)
	{
		if (target && func.Length > 0)
		{
			if (arg.Length > 0)
			{
				target.SendMessage(func, arg, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				target.SendMessage(func, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// An empty tag skips the search; otherwise every object with that tag receives the message.
	/// </summary>
	public virtual void SendMessageToTag(string tag, string func, string arg)
	{
		if (tag.Length == 0)
		{
			return;
		}
		
		var objects = GameObject.FindGameObjectsWithTag(tag);
		
		{
			int i = 0;
			GameObject[] found = objects;
			for (int count = found.Length; i < count; ++i)
			{
				GameObject obj = found[i];
				
				SendMessage(obj, func, arg);
			}
		}
	}
	
	/// <summary>
	/// Tagged objects are messaged before the direct target, so an object that is both gets the
	/// message twice.
	/// </summary>
	public virtual void SendOnGrab()
	{
		SendMessageToTag(onGrabTag, onGrabFunction, onGrabArgument);
		SendMessage(onGrabTarget, onGrabFunction, onGrabArgument);
	}
	
	public virtual void SendOnRelease()
	{
		SendMessageToTag(onReleaseTag, onReleaseFunction, onReleaseArgument);
		SendMessage(onReleaseTarget, onReleaseFunction, onReleaseArgument);
	}
	
	public virtual void SendOnScroll()
	{
		SendMessageToTag(onScrollTag, onScrollFunction, onScrollArgument);
		SendMessage(onScrollTarget, onScrollFunction, onScrollArgument);
	}
}
