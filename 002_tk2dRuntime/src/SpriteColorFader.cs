/*
 * Performs the same one-shot fade as the auto fader, but it starts when Fade is called rather than
 * on a timer, and Start does not check any preference.
 */
using UnityEngine;

public class SpriteColorFader : MonoBehaviour
{
    private float fadeAlpha;
    private int fadeColor;
    private bool fadeStart;
    private bool fadeEnd;

    public void Start()
    {
        fadeStart = false;
        fadeColor = 255; // white
        fadeAlpha = 1f;
        fadeEnd = true;
    }

    public void Fade()
    {
        fadeStart = true;
    }

    public void Update()
    {
        if (fadeStart == true)
        {
            // Steps of 0.1 per frame reach the 0.1 threshold in about nine or ten frames, whatever
            // the frame rate.
            fadeAlpha = fadeAlpha - 0.1f;
            fadeColor = 1;
            tk2dSprite sprite = (tk2dSprite)GetComponent("tk2dSprite");
            sprite.color = new Color(fadeColor, fadeColor, fadeColor, fadeAlpha);

            if (fadeAlpha <= 0.1f)
            {
                startOut();
            }
        }
    }

    public void startOut()
    {
        if (fadeEnd == true)
        {
            fadeEnd = false;
            fadeAlpha = 0;
            fadeStart = false;
            Debug.LogWarning("Destroy");

            Destroy(gameObject, 3.0F);
            // This writes the same SawBar key as SpriteColorAutoFader, so fading this object also
            // makes auto faders destroy themselves at later Starts.
            PlayerPrefs.SetInt("SawBar", 1);
        }

    }
}
