/*
 * Counts a displayed number up from zero to a target over time, after an optional start delay,
 * sending a message for each new value and another when the target is reached. Update waits while
 * waitToStart is set or number is negative, and CountToNumber or StartCounting clears the wait. On
 * completion number becomes -1, which keeps Update in the waiting branch until a new target is
 * given.
 */
using System;
using UnityEngine;

[Serializable]
public class NumberCounter : MonoBehaviour
{
  public int number;
  public float secondsPerNumber;
  private float elapsed;
  public GameObject countCompleteTarget;
  public string countCompleteFunction;
  public string countCompleteParam;
  public GameObject numberChangedTarget;
  public string numberChangedFunction;
  public string numberChangedParam;
  private bool wasWaitingToStart;
  public bool waitToStart;
  public float startDelay;
  private int lastNumber;
  public GameObject countLoopingSound;
  public GameObject countStepSound;

  public NumberCounter()
  {
    this.secondsPerNumber = 0.3f;
    this.wasWaitingToStart = true;
    // -10 cannot equal any shown value, so the first counted value is always reported.
    this.lastNumber = -10;
  }

  public virtual void CountToNumber(int num)
  {
    this.number = num;
    this.waitToStart = false;
  }

  public virtual void StartCounting() => this.waitToStart = false;

  public virtual void Update()
  {
    if (this.waitToStart || this.number < 0)
    {
        this.wasWaitingToStart = true;
    }
    else
    {
        this.startDelay -= Time.deltaTime;
      if ( (this.startDelay <= 0))
        {
            // waitToStart is false in this branch, so the looping sound starts only on the first
            // active frame after waiting.
            if (( this.wasWaitingToStart != this.waitToStart && this.countLoopingSound != null))
                this.countLoopingSound.SendMessage("PlayRandom");
            this.wasWaitingToStart = false;
            this.elapsed += Time.deltaTime;
            // With 0.3 seconds per number and 1.0 second elapsed the shown value is 3, then capped
            // at the target.
            int shownNumber = (int) (this.elapsed / this.secondsPerNumber);
            if (shownNumber > this.number)
                shownNumber = this.number;
            if (this.lastNumber != shownNumber)
            {
                this.lastNumber = shownNumber;
                if ((  this.countStepSound ))
                    this.countStepSound.SendMessage("PlayRandom");
                if (this.numberChangedTarget != null)
                {
                    string numberText = "" + shownNumber;
                    // A non-empty numberChangedParam is sent in place of the current number text.
                    if ((  this.numberChangedParam != null && this.numberChangedParam != string.Empty))
                        this.numberChangedTarget.SendMessage(this.numberChangedFunction, this.numberChangedParam);
                    else
                        this.numberChangedTarget.SendMessage(this.numberChangedFunction, numberText);
                }
            }
            if (shownNumber >= this.number)
            {
                this.number = -1;
                if (( this.countLoopingSound != null ))
                    this.countLoopingSound.SendMessage("Stop");
                if (this.countCompleteTarget != null)
                {
                    if ((  this.countCompleteParam != null && this.countCompleteParam != string.Empty))
                        this.countCompleteTarget.SendMessage(this.countCompleteFunction, this.countCompleteParam);
                    else
                        this.countCompleteTarget.SendMessage(this.countCompleteFunction);
                }
            }
        }
    }
  }
}
