/*
 * Self-fading pop-up: after the intro it waits two seconds, then Update lowers alpha by one per
 * second on every image and text sprite. Once alpha reaches 0.3 the outro plays and the object is
 * destroyed three seconds later.
 */
using UnityEngine;

public class FastPopUpFader : MonoBehaviour {

    public tk2dTextMesh[] textSprites;
    public tk2dSprite[] imageSprites;
    private bool fadeStart;
    private bool fadeEnd;
    private float fadeAlpha;
    private int fadeColor;
    // Use this for initialization
    public void OnEnable()
    {
        gameObject.animation.Play("PopupIntro");
        fadeStart = false;
        Invoke("startFade", 2);
        fadeAlpha = 1.0f;
        fadeColor = 1;
        fadeEnd = true;
    }

    public void startFade()
    {
        fadeStart = true;
    }
	
	// Update is called once per frame
    public void Update()
    {
        if (fadeStart)
        {
            fadeAlpha -= Time.deltaTime;
            for (int x = 0; x < imageSprites.Length; x++) {
                imageSprites[x].color = new Color(fadeColor, fadeColor, fadeColor, fadeAlpha);
            }
            for (int i = 0; i < textSprites.Length; i++) {
                // Text keeps its own RGB and only its alpha changes; Commit makes the tk2d text
                // mesh apply the new colour.
                textSprites[i].color = new Color(textSprites[i].color.r, textSprites[i].color.g, textSprites[i].color.b, fadeAlpha);
                textSprites[i].Commit();
            }

            if (fadeAlpha <= 0.3f)
            {
                startOut();

            }
            if (fadeAlpha <= 0.1f) {
                fadeAlpha = 0f;
                fadeStart = false;

            }
        }
    }
    public void startOut()
    {
        // startOut is reached on every frame while alpha is at or below 0.3, so fadeEnd makes the
        // outro and the Destroy call happen only once.
        if (fadeEnd) {
            fadeEnd = false;
            gameObject.animation.Play("PopupOutro");
            startOut2();
        }
    }
    public void startOut2()
    {
        Debug.LogWarning("Destroy");
        Destroy(gameObject, 3);
    }
}
