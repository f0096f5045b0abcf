/*
 * Keeps a regenerating bite count in PlayerPrefs under "CDB-Original". The count gains one bite
 * per rate interval while running, and gains credit for wall-clock time elapsed since the last
 * saved reward timestamp on start and on resume. Start grants starter items on first install, then
 * reconciles elapsed time. Update ticks a timer, then increments and saves the count, stamps a new
 * timestamp and messages the object tagged TableSceneController. OnApplicationQuit sets a flag
 * that makes the next reconciliation read the stored pause rate.
 */
using System.Text;
using System;
using System.Globalization;
using UnityEngine;

public class BiteTimeManager : MonoBehaviour
{
	float timePassed;
	[HideInInspector]
	public bool biteCountPause;
	int biteCount;

	
	int biteCountRate=30; //Frequency in seconds to count a bite
	int biteCountMax=50;

	int biteCountRateOnPause=540;
	/// <summary>
	/// Snapshot values captured in Start; Update copies them back into the working fields every
	/// frame.
	/// </summary>
	int biteCountMaxSet=50, biteCountRateOnPauseSet=540;
	public int biteCountRateSet=30;
	
	
	//Using properties to access the private variables
 public int _BiteCountMax
	{
		get {return biteCountMax;}
		set {biteCountMax = value;}
	}
 public int _BiteCountRate
	{
		get {return biteCountRate;}
		set {biteCountRate = value;}
	}
 public int _BiteCountRateOnPause
	{
		get {return biteCountRateOnPause;}
		set {biteCountRateOnPause= value;}
	}
	// Use this for initialization
	void Start ()
	{
		// Order matters: processFirstInstall must see the reward date before reProcessSinceLast
		// overwrites it with now, or starter items would never be granted.
		processFirstInstall();
		reProcessSinceLast();

biteCountRateSet = biteCountRate;
biteCountMaxSet = biteCountMax;
biteCountRateOnPauseSet = biteCountRateOnPause;
		_BiteCountRate = biteCountRateSet;
		_BiteCountMax = biteCountMaxSet;
		_BiteCountRateOnPause = biteCountRateOnPauseSet;
		biteCountPause=false;
	}
	//Detect pause on Mobile (you will need to alter this for other platforms)
	void OnApplicationPause(bool pause) 
	{
		
		if(pause) 
		{
			Debug.Log("------- BITE TIME MANAGER BACKGROUND --------");
		}
		else
		{
			Debug.Log("------- RESUME --------");
			reProcessSinceLast();
		} 
	}
	void processFirstInstall()
	{
		
		string dateString = PlayerPrefs.GetString("lastBiteRewardDate");
		if(dateString!=null && dateString.Length>1)
		{
			
			// A saved reward date means the game has run before, so starter items are left
			// untouched.
			return;
		}
		
		if(PlayerPrefs.GetInt("CDB-CherryBomb")<=0)
		{
			PlayerPrefs.SetInt("CDB-CherryBomb",5);
		}
		if(PlayerPrefs.GetInt("CDB-ShakeTable")<=0)
		{
			PlayerPrefs.SetInt("CDB-ShakeTable",3);
		}
		
		if(PlayerPrefs.GetInt("CDB-RaiseWalls")<=0)
		{
			PlayerPrefs.SetInt("CDB-RaiseWalls",1);
		}
	}
	
	void reProcessSinceLast()
	{
		string currentDateString = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
		string currentTimeString = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
		string dateString = PlayerPrefs.GetString("lastBiteRewardDate");
		string timeString = PlayerPrefs.GetString("lastBiteRewardTime");
		
		Debug.Log("First Time Run:  "+dateString+"  :::  "+timeString);
		
		// The old timestamps are already held in locals, so overwriting them here still lets the
		// elapsed span below use the previous values.
		PlayerPrefs.SetString("lastBiteRewardDate",currentDateString);
		PlayerPrefs.SetString("lastBiteRewardTime",currentTimeString);
		
		PlayerPrefs.SetString("lastLaunchDate",currentDateString);
		PlayerPrefs.SetString("lastLaunchTime",currentTimeString);
		
		biteCount=PlayerPrefs.GetInt("CDB-Original");
		
		biteCountMax=PlayerPrefs.GetInt("biteCountMax",biteCountMaxSet);
		// Set by OnApplicationQuit; cleared here so only the first reconciliation after a quit
		// uses the pause rate.
		if(PlayerPrefs.GetInt("ApplicationQuit")==1){
			biteCountRateOnPause=PlayerPrefs.GetInt("biteCountRateOnPause",biteCountRateOnPauseSet);
			PlayerPrefs.SetInt("ApplicationQuit",0);
		}else{
			biteCountRate=PlayerPrefs.GetInt("biteCountRate",biteCountRateSet);	
		}
		
		// GetString returns an empty string when nothing is saved, so this is a first run: the
		// span becomes zero and the count starts full.
		if(timeString.Length<=2)
		{
			dateString=currentDateString;
			timeString=currentTimeString;
			biteCount=_BiteCountMax;
		}
		
		TimeSpan ts = Convert.ToDateTime(currentDateString + " " + currentTimeString, CultureInfo.InvariantCulture) - Convert.ToDateTime(dateString + " " + timeString, CultureInfo.InvariantCulture);
		Debug.Log("Application is Re-Starting:  "+DateTime.Now);
		Debug.Log("TimeSpan Seconds: "+ts.TotalSeconds);
		
		if(biteCountMax<=5)
		{

			PlayerPrefs.SetInt("biteCountMax",_BiteCountMax);
			biteCountMax=_BiteCountMax;
			biteCount=biteCountMax;
			
		}
		if(biteCountRate<=5)
		{
			Debug.Log("biteCountRate  "+biteCountRate);
			PlayerPrefs.SetInt("biteCountRate",_BiteCountRate);
			biteCountRate=_BiteCountRate;
			
		}
		if(biteCount<biteCountMax)
		{
			Debug.Log("biteCount "+(int)ts.TotalSeconds);
			// Example: last saved 10:00:00, now 10:05:00, rate 30 gives 300/30 = 10 bites, then
			// clamped to the max.
			biteCount=biteCount+((int)ts.TotalSeconds/biteCountRate);
			biteCount=Mathf.Clamp(biteCount,0,_BiteCountMax);
			biteCountPause=false;
		}
		else if(biteCount>=biteCountMax)
		{
			biteCountPause=true;
		}
		PlayerPrefs.SetInt("CDB-Original",biteCount);
	}
	//Unity Editor will call this when it quits
	public void OnApplicationQuit()
	{
		Debug.Log("Application Quit:");
		PlayerPrefs.SetInt("biteCountRateOnPause",_BiteCountRateOnPause);
		PlayerPrefs.SetInt("ApplicationQuit",1);
		

	}

	// Update is called once per frame
	void Update ()
	{
		_BiteCountMax=biteCountMaxSet;
		_BiteCountRate=biteCountRateSet;
		_BiteCountRateOnPause=biteCountRateOnPauseSet;
		timePassed += Time.deltaTime;
		// Runs once per rate seconds of play time. At or above max, the count only pauses, or
		// drops by one if above max.
		if(timePassed>=biteCountRate)
		{
			string currentDateString = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
			string currentTimeString = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
			biteCount=PlayerPrefs.GetInt("CDB-Original");
			
			if(biteCount>=biteCountMax)
			{
				biteCountPause=true;
				if(biteCount>biteCountMax)
				{
					biteCount--;
				}
			}
			else
			{
				biteCount++;
				biteCount=Mathf.Clamp(biteCount,0,9999);
				biteCountPause=false;
				// The timer resets only after a bite is earned.
				timePassed=0;
				PlayerPrefs.SetInt("CDB-Original",biteCount);
				PlayerPrefs.SetString("lastBiteRewardDate",currentDateString);
				PlayerPrefs.SetString("lastBiteRewardTime",currentTimeString);
				GameObject tableSceneController= GameObject.FindWithTag("TableSceneController");
				// DontRequireReceiver lets the message go out without error when no script handles
				// NewBiteEarned.
				if(tableSceneController!=null)
					tableSceneController.SendMessage ("NewBiteEarned",biteCountRate, SendMessageOptions.DontRequireReceiver);
			}
			
		}
	}
	
	//On Start Calculate the time distance between 2 Dates and how many bites we got during this time.
}
