/*
 * Coin-to-prize reveal: OnEnable sets the coin's path and starts the reveal, and Update lerps the
 * spinning coin upward for duration seconds before calling dismissPrize. On the next frame, showFx
 * plays the win sound and spawns a star burst. showPrize then hides the coin, picks a prize from
 * the current level, spawns and counts it, and lets it spin for 1.25 seconds. After that,
 * makePrize tells the table scene's QueueManager to advance and destroys the coin.
 */
using System;
using UnityEngine;

public class PrizeAction : MonoBehaviour {
    
    public float duration = 1.5f;
    /// <summary>
    /// The lifetime of the spawned prize, and the delay before makePrize runs.
    /// </summary>
    private const float timeToShow = 1.25f;
    private bool startReveal;
    private bool endReveal;
    private float startTime;
    private float timeCounter;
    private Vector3 endPoint;
    private Vector3 startPoint;
    private GameObject globalObject;
    private GameObject tableSceneController;
    private QueueManager que;
    private GameObject starFX;
    private GameObject prizes;
    private string prizeName;
    private bool didShow;
    private bool show;
    private TrailRenderer tr;
    private GameObject coin;
    /// <summary>
    /// Cached from the muteFX preference; any non-zero value silences the win sound.
    /// </summary>
    private int muteFX;
    public GameObject particalHelo;
    public GameObject winSound;


    public void OnEnable()
    {
        muteFX = PlayerPrefs.GetInt("muteFX");
        coin = gameObject;
        globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
        tableSceneController = GameObject.FindGameObjectWithTag("TableSceneController"); 
        didShow = false;

        startPoint = new Vector3(0, 1.03f, -3);
        endPoint = new Vector3(0, 7.35f, -2.2f);
        startTime = Time.time;
        show = false;

        startReveal = true;
        // The halo stays hidden until showPrize activates it.
        if (particalHelo != null) {
            particalHelo.active = false;
        }
    }


    public void Update()
    {
        if (startReveal == true)
        {
            if (endReveal == true)
            {
                if (didShow == false)
                {
                    showFx();
                }
            }
            else
            {
                timeCounter = timeCounter + Time.deltaTime;
                // Move object
                coin.transform.position = Vector3.Lerp(startPoint, endPoint, ((Time.time - startTime) / duration));
                // With the default duration of 1.5 s, the coin is dismissed after 1.65 s of
                // accumulated frame time.
                if (timeCounter >= duration * 1.1f)
                {
                    dismissPrize();
                }
            }
            if(coin)
            {
                coin.transform.Rotate(180f * Time.deltaTime, 90f * Time.deltaTime, 360f * Time.deltaTime);
            }
        }
        if (show == true)
        {
            if (prizes) {
                // While show is true, the prize spins about its own y axis and drifts along its
                // local negative x and y axes until it is destroyed.
                prizes.transform.Rotate(0f, 400f * Time.deltaTime, 0, Space.Self);
                prizes.transform.Translate(-.8f   * Time.deltaTime,  -0.8f * Time.deltaTime, 0);
            }
        }
    }

    public void showFx()
    {
        // Set first because Update keeps reaching this branch while endReveal is true, so the
        // reveal runs only once.
        didShow = true;

        if (starFX == null)
        {
            
            if (muteFX == 0) {
                winSound.audio.Play();
            }
            starFX = (GameObject)Instantiate(Resources.Load("StarSpray"), coin.transform.position, Quaternion.identity);
        }
        showPrize();
    }

    public void showPrize()
    {
        coin.GetComponent<MeshRenderer>().enabled = false; ;

        int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        // Higher levels open more prizes: level 9 gives a maxRange of 3, so prizes 0 to 3; level
        // 57 or above caps the range at 19.
        int maxRange = Mathf.Clamp((currentLevel / 3), 0 , 19);
        // Rounding makes 0 and maxRange half as likely as the values between them; a roll of 19
        // falls to the default case and yields the yo-yo.
        int randPrize = Mathf.RoundToInt(UnityEngine.Random.value * maxRange);
        Debug.Log("randPrize " + randPrize);;
        switch (randPrize)
        {
            //YoYo
            case 0:
                prizeName = "Prize-YoYo";
                break;
            //Frisbee
            case 1:
                prizeName = "Prize-Frisbee";
					break;
            //Football
            case 2:
                prizeName = "Prize-Football";
                break;
            case 3:
                prizeName = "Prize-Baseball";
                break;
            //ToyHorn
            case 4:
                prizeName = "Prize-ToyHorn";
                break;
            //Guitar
            case 5:
                prizeName = "Prize-Guitar";
                break;
            //Muddybears
            case 6:
                prizeName = "Prize-MuddyBears";
                break;
            //Soccer
            case 7:
                prizeName = "Prize-Soccerball";
                break;
            //CDB
            case 8:
                prizeName = "Prize-CDB";
                break;
            //Binoculars
            case 9:
                prizeName = "Prize-Binoculars";
                break;
            //CellPhone
            case 10:
                prizeName = "Prize-CellPhone";
                break;
            //GreenWatch
            case 11:
                prizeName = "Prize-GreenWatch";
                break;
            //PinkWatch
            case 12:
                prizeName = "Prize-PinkWatch";
                break;
            //Sqwigglies
            case 13:
                prizeName = "Prize-Sqwigglies";
                break;
            //Sunglasses
            case 14:
                prizeName = "Prize-Sunglasses";
                break;
			//Top
            case 15:
                prizeName = "Prize-Top";
                break;
            //Whistle
            case 16:
                prizeName = "Prize-Whistle";
                break;
            //Lizard
            case 17:
                prizeName = "Prize-Lizard";
                break;
            //Dino
            case 18:
                prizeName = "Prize-Dino";
                break;
            default:
                prizeName = "Prize-YoYo";
                break;

        }
        if (prizes == null)
        {
            // prizes is only set here, so a second showPrize call while it exists neither spawns
            // nor counts another prize.
            prizes = (GameObject)Instantiate(Resources.Load(prizeName), new Vector3(0.0f, 8.13f, -1f), new Quaternion(380, 270, 0, 0));
            prizes.rigidbody.isKinematic = true;

            prizes.GetComponent<PrizeScript>().HaloOff();
            particalHelo.active = true;
            Destroy(particalHelo, 0.5f);

            // Each drop increments a per-prize counter stored as Drops plus the prize name, for
            // example DropsPrize-Dino.
            int loadDrops = PlayerPrefs.GetInt("Drops" + prizeName);
            loadDrops += 1;
            PlayerPrefs.SetInt("Drops" + prizeName, loadDrops);

            // These four models get a different spawn rotation; all other prizes use identity.
            if(prizeName == "Prize-Lizard" || prizeName == "Prize-PinkWatch" || prizeName == "Prize-GreenWatch" || prizeName == "Prize-ToyHorn"){
                prizes.transform.rotation = new Quaternion(90, 90, 0, 0);
            }else{
                prizes.transform.rotation = Quaternion.identity;
            }            
            
            
            prizes.transform.localScale *= .8f;
            // The prize is destroyed at the same moment makePrize runs, since both happen after
            // timeToShow.
            Destroy(prizes, timeToShow);
            
            Invoke("makePrize", timeToShow);
            show = true;
        }
    }

    public void makePrize()
    {
        // QueueManager is fetched here, so the table scene controller must still exist 1.25 s
        // after the reveal.
        que = tableSceneController.GetComponent<QueueManager>();
        que.removeQueueMember();
        que.actionRemove();
        Destroy(coin);
    }

    public void dismissPrize()
    {
        // Switches Update from moving the coin to the showFx branch on the next frame.
        endReveal = true;
        startPoint = coin.transform.position;
        endPoint = new Vector3(-1f, 6f, 0);
        startTime = Time.time;
        timeCounter = 0f;
    }
}
