/*
 * Moves its object in a straight line from where it stands to a target over a set time.
 * endPosition starts the move and Update advances it each frame; setDuration and
 * setOneTimeAnimation adjust the run beforehand.
 */
using UnityEngine;

public class AnimateToLocation : MonoBehaviour
{
    private Vector3 endPoint;
    private bool started;
    private bool removeAtEnd;
    private Vector3 startPoint;

    private float startTime;
    private float duration = 0.25f;
    private float timePassed;
    private bool OneTime;

    public void Start()
    {
        // Start turns a non-positive duration into 0.01 so the division in Update stays finite;
        // this check runs only at Start.
        if (duration <= 0)
        {
            duration = 0.01f;    
        } 
    }

    public void setOneTimeAnimation()
    {
        OneTime = true;
    }

    public void setDuration(float passedDur)
    {
        duration = passedDur;
    }

    public void endPosition(Vector3 passedLoc)
    {
        // The current position and time are captured here, so each call restarts the move from
        // wherever the object is now.
        startPoint = transform.position;
        startTime = Time.time;

        endPoint = passedLoc;
        started = true;
        timePassed = 0;
    }

    public void Update()
    {
        if (started == true)
        {

            timePassed += Time.deltaTime;

            // Progress is elapsed time over duration, and Lerp clamps it to 1. With duration 0.25
            // the object is 40% along after 0.1 s and rests on endPoint from 0.25 s on.
            transform.position = Vector3.Lerp(startPoint, endPoint, (Time.time - startTime) / duration);
            
            // Without either flag, started stays true and the clamped Lerp keeps writing endPoint
            // every frame.
            if(removeAtEnd == true || OneTime == true)
            {
                if (timePassed >= duration)
                {
                    started = false;
                  
                    if (removeAtEnd == true)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        transform.position = endPoint;
                    }
                }
            }
         
        }
    }
}
