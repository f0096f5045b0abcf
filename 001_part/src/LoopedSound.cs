using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LoopedSound : MonoBehaviour
{
  public GameObject[] sounds;
  private GameObject lastSound;
  public bool isMusic;

  public virtual void PlayRandom()
  {
    if (!this.isMusic)
    {
        int @int = PlayerPrefs.GetInt("muteFX");
        if (@int == 1)
            return;
    }
    else
    {
        int int1 = PlayerPrefs.GetInt("muteMusic");
        if (int1 == 1)
            return;
    }
    this.lastSound = null;
    if ((Extensions.get_length(this.sounds) > 0))
    {
        int num = UnityEngine.Random.Range(0, Extensions.get_length(this.sounds));
        if (num >= Extensions.get_length(this.sounds))
            num = Extensions.get_length(this.sounds) - 1;
        GameObject sound = this.sounds[num];
        if ( ( sound.GetComponent<AudioSource>() != null ))
        {
            this.lastSound = sound;
            sound.audio.Stop();
            sound.audio.Play();
        }
    }
  }

  public virtual void Stop()
  {
    if ((this.lastSound != null ))
    {
      this.lastSound.audio.Stop();
      this.lastSound = null;
    }
  }
}
