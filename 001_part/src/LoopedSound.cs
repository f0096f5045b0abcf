/*
 * Plays one randomly chosen sound from a list unless the matching mute preference is set, and
 * remembers it so Stop can silence it.
 */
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
        int muteFX = PlayerPrefs.GetInt("muteFX");
        // Returning here leaves lastSound untouched, so a later Stop still silences the previous
        // sound.
        if (muteFX == 1)
            return;
    }
    else
    {
        int muteMusic = PlayerPrefs.GetInt("muteMusic");
        if (muteMusic == 1)
            return;
    }
    this.lastSound = null;
    if ((Extensions.get_length(this.sounds) > 0))
    {
        int soundIndex = UnityEngine.Random.Range(0, Extensions.get_length(this.sounds));
        if (soundIndex >= Extensions.get_length(this.sounds))
            soundIndex = Extensions.get_length(this.sounds) - 1;
        GameObject sound = this.sounds[soundIndex];
        // An entry without an AudioSource is skipped and lastSound stays null, so nothing plays
        // this time.
        if ( ( sound.GetComponent<AudioSource>() != null ))
        {
            this.lastSound = sound;
            // Stopping first makes a sound that is already playing restart from its beginning.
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
