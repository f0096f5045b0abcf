/*
 * Destroy removes this GameObject at once when timeDelayTillDestroy is zero or negative, and
 * otherwise after that many seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoDestroy : MonoBehaviour
{
  public float timeDelayTillDestroy;

  public virtual void Destroy()
  {
    if (this.timeDelayTillDestroy <= 0)
        UnityEngine.Object.Destroy(this.gameObject);
    else
        UnityEngine.Object.Destroy(this.gameObject, this.timeDelayTillDestroy);
  }
}
