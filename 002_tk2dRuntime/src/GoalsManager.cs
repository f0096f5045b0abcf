/*
 * Records goal progress in PlayerPrefs, keyed by the goal id, and queues notices about it.
 * SetScore and SetScoreGoal check whether a goal is finished, write progress through
 * submitAchievement and store a pull-down notice through displayAchieve. showPopUp queues a goal
 * popup on the GlobalObject until that popup has been shown. Start must run before showPopUp or
 * SetScore, because both use the GlobalObject reference it finds.
 */
using UnityEngine;

public class GoalsManager : MonoBehaviour {
	
	static public string goalPrefix = "com.selterex.st.";
		
	private string StringProgress;
	private string orderItem;
	
	public string thrownPretzel = string.Empty;
	public GameObject goalsAudio;
	
	private GameObject globalInstance;
	private GlobalObject global;
	
	// Use this for initialization
	public void Start () {
		//set up the goals manager
        globalInstance = GameObject.FindWithTag("GlobalObject");
        global = globalInstance.GetComponent<GlobalObject>();
		
	}
	
	public void RetrieveAchievements()
	{
	}
	
	
	public void showPopUp( string ID )
	{
		// A "PopID"+ID value of 0 means the popup hasn't been shown yet. The Contains check keeps
		// the same goal from being queued twice, and nothing here sets the flag.
		int popped = PlayerPrefs.GetInt("PopID" + ID);
		if( popped == 0 ){
			if(!global.queueGoal.Contains(ID)){
				global.addToQueue(ID, "FastGoalsPopUp");
				Debug.Log("PopID wait in Q " + ID);
			}
			return;
		}
		
	}
	
	//called anywhere in the scripts to set a score - called most frequently by the show score function.
    public void SetScore(string Id, int earned)
	{
		// The two-argument submitAchievement stores 100 after writing earned, so any call here
		// marks the goal complete; earned = 40, for example, is still stored as 100.
		int complete = PlayerPrefs.GetInt(Id);
		
		//if the goal is not complete we show and set the goal completed. Otherwise we don't do anything.
		if(complete<100)
		{
			submitAchievement(Id, earned);
			if(global.goalsMessages.ContainsKey(Id))
			{
				displayAchieve(global.goalsMessages[Id], 2);
			}
		}
		
	}
	
	/// <summary>
	/// Only these score windows act: 1–49, 100–150, 1000–1050, 10000–10100, 50000–50200 and 100000
	/// or more. Any other score, such as 0, 75 or 2000, does nothing.
	/// </summary>
	public void SetScoreGoal(int earned)
	{
		//first set of goals
		if(0<earned && earned<50)
		{
            int complete = PlayerPrefs.GetInt("1point");
            if (complete < 100) {
                submitAchievement("1point", 100, 5);    
                displayAchieve("Your First Point!", 2);
            }
    	}
		else if(100<=earned && earned<=150)
		{
            int complete = PlayerPrefs.GetInt("100point");
            if (complete < 100) {
                // Lower milestones are submitted again, so a score of 1020 marks 1point, 100point
                // and 1000point all at once.
                submitAchievement("1point", 100);
                submitAchievement("100point", 100, 10);   
                displayAchieve("A Hundred Points!", 2);
            }
		}
		else if(1000<=earned && earned<=1050)
		{
            int complete = PlayerPrefs.GetInt("1000point");
            if (complete < 100) {
                submitAchievement("1point", 100);
                submitAchievement("100point", 100);
                submitAchievement("1000point", 100, 20); 
                displayAchieve("Thousand Points!", 2);
            }
		}
		else if(10000<=earned && earned<=10100)
		{
            int complete = PlayerPrefs.GetInt("10000point");
            if (complete < 100) {
                submitAchievement("1point", 100);
                submitAchievement("100point", 100);
                submitAchievement("1000point", 100);
                submitAchievement("10000point", 100, 50);  
                displayAchieve("Ten Thousand Points!", 2);
            }
		}
		else if(50000<=earned && earned<=50200)
		{
            int complete = PlayerPrefs.GetInt("50000point");
            if (complete < 100) {
                submitAchievement("1point", 100);
                submitAchievement("100point", 100);
                submitAchievement("1000point", 100);
                submitAchievement("10000point", 100);
                submitAchievement("50000point", 100, 75);  
                displayAchieve("Fifty Thousand Points!", 2);
            }
		}
		else if(100000<=earned)
		{
            int complete = PlayerPrefs.GetInt("1000000point");
            if (complete < 100) {
                submitAchievement("1point", 100);
                submitAchievement("100point", 100);
                submitAchievement("1000point", 100);
                submitAchievement("10000point", 100);
                submitAchievement("50000point", 100, 75);
                submitAchievement("1000000point", 100, 75);
                displayAchieve("Hundred ThousandPoints Points!", 2);
            }
		}
	}
	
	public void submitAchievement(string achieveID , int Progress)
	{
		// The three-argument overload writes Progress first, then 100 overwrites it, so the final
		// stored value is always 100.
		submitAchievement(achieveID, Progress, 0);
        PlayerPrefs.SetInt(achieveID, 100);
	}
	
	public void submitAchievement(string achieveID , int Progress, int Reward)
	{
			// Progress is stored under the plain achievement id and replaces any earlier value.
			PlayerPrefs.SetInt(achieveID,Progress);
		
	}
	
	// this function is used for the little pull down when a user goal is reached
	public void displayAchieve( string targetName , int iconNum)
	{	
        string message = PlayerPrefs.GetString("notifMessage");
        // Only one notice is held at a time. While notifMessage is non-empty, later achievements
        // leave the stored message and icon unchanged.
        if (message == string.Empty) //checks to see if a message is set if so set the message possibly make two slots so we can have a list.
        {
            PlayerPrefs.SetString("notifMessage", targetName);
            PlayerPrefs.SetInt("notifIcon", iconNum); // we set the options of which badge to display int pretty limited amount of options atm
        }
	}
	
	
}
