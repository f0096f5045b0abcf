/*
 * Prize menu scene controller: it marks the global location as PrizeMenu, sets up a three-column
 * vertical scroll panel over the Prizes items and plays music unless muted. Each frame it locks
 * scrolling while a dialog is open and records whether the panel is at rest. Pressing Home, Escape
 * or Menu starts a fade-out, and FadeComplete loads the scene saved as LastScene.
 */
using UnityEngine;

public class PrizesMenuController : MonoBehaviour {
    public ScrollPanel scrollPanel;
    public GameObject fadeOverlay;
    public GameObject GCButton;
    public GameObject menuMusic;
    private string nextLevel;
    public bool isDialogPresent = false;
    public bool isAtRest = true;

    public GameObject topPrize;

    // Use this for initialization
    public void Awake()
    {
        GlobalObject.whereAmI = "PrizeMenu";        
    }

    void Start()
    {

        if (scrollPanel)
        {
            scrollPanel.SetNumItems(scrollPanel.GetTotalItems("Prizes"));
            scrollPanel.InitVertScrollPanel(0f, 3, 220f);  // Upper Bound, Columns, Offset
            scrollPanel.SetHardStopMin();
            scrollPanel.SetHardStopMax();
            scrollPanel.ScrollMax = 820;
        }
        else
        {
            Debug.LogError("Scroll Panel not attached");
        }
        // Keeps the top prize from falling.
        topPrize.rigidbody.useGravity = false;

        if (PlayerPrefs.GetInt("muteMusic") == 0) {
            menuMusic.audio.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (scrollPanel)
        {
            // loadDialogBox and unloadDialogBox toggle the flag that disables scrolling here.
            scrollPanel.Enabled = !isDialogPresent;
    
            // Update is At Rest
            isAtRest = scrollPanel.IsPanelFixed();
        }
        if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape)
           || Input.GetKeyDown(KeyCode.Menu))
        {
            GoToPrevScene();
        }
    }

    public void loadDialogBox()
    {
        isDialogPresent = true;
    }

    public void unloadDialogBox()
    {
        isDialogPresent = false;
    }

    void GoToPrevScene()
    {
        nextLevel = PlayerPrefs.GetString("LastScene");
        fadeOverlay.SendMessage("PlayAnim", "FadeOutBlackOverlay");
    }

    public void FadeInDone()
    {
    }
    public void OnDisable() {
        menuMusic.audio.Stop();
    }
    public void FadeComplete()
    {
        // nextLevel is only set in GoToPrevScene, so that call must have run before this one.
        Application.LoadLevel(nextLevel);
    }
}
