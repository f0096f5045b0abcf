/*
 * Fills one goal cell from the shared GlobalObject. setColumn claims the next goal key through the
 * static counter GlobalObject.goalsKeyCount, so cells take keys in the order they are set up; the
 * number passed in is only stored. Cells beyond the number of goal messages remove themselves. A
 * goal whose PlayerPrefs value is 100 is shown dimmed and ticked, and its collider is removed so
 * it can't be tapped. ButtonFunc sends the goal text to the GameController.
 */
using UnityEngine;

public class GoalItem : MonoBehaviour {
	
	public	GameObject	GoalTitleText;
	public	GameObject	GoalText;
	public	GameObject	GoalImage;
	public	GameObject	GoalCompleted;

	private	string		GoalID;
	private	string		GoalBefore;
	private	string		GoalAfter;
	private string		GoalTitle;
    private GlobalObject global;
	
	public	int			goalIndexNumber;
	
	public void Start(){
    }

    public	void	setColumn(int goalNumber)
	{
		goalIndexNumber = goalNumber;
		this.GoalCompleted.renderer.enabled = false;
        this.GoalTitleText.renderer.enabled = true;
        this.GoalText.renderer.enabled = true;
        
        GameObject globalObj = GameObject.FindGameObjectWithTag("GlobalObject");
		this.global =  globalObj.GetComponent<GlobalObject>();
		
		int endIndex = global.goalsMessages.Count-1;
		
		// Once the counter passes the last message index, for example a counter of 5 with 5
		// messages (endIndex 4), the cell destroys itself.
		if(GlobalObject.goalsKeyCount > endIndex)
		{
			Destroy(this.gameObject);
		}
		else
		{
			// A cell that already has a key keeps it on a repeat call and does not advance the
			// counter. With the counter at n the cell takes goalsKeys[n].
			if(this.GoalID == null)
			{
				this.GoalID = global.goalsKeys[GlobalObject.goalsKeyCount].ToString();
				GlobalObject.goalsKeyCount++;
			}
			
			if(GoalID != null && global.goalsMessages.ContainsKey(GoalID))
			{
				this.GoalText.SendMessage("SetText", global.goalsMessages[GoalID]);
				// 100 is the value submitAchievement stores for a finished goal.
				if(PlayerPrefs.GetInt(GoalID) == 100){
					this.GoalCompleted.renderer.enabled = true;
					this.GoalImage.SendMessage("SetAlpha", 0.5f);
					this.GoalText.SendMessage("SetAlpha", 0.5f);
					this.GoalTitleText.SendMessage("SetAlpha", 0.5f);
					//display check box here
					Destroy(this.gameObject.collider);
				}
			}
		}
		
	}
	
	
	// Called when the user touches the goal. For the box invite goals it also shows the current in game promotion bonus.
	public void ButtonFunc()
	{
		
        GameObject gameController = GameObject.FindWithTag("GameController");
		// These three goals add the current box bonus count from GlobalObject to the message.
		if(GoalID == "CDBCandy")
		{
			gameController.SendMessage("displayGoalInfo", this.global.goalsMessages[GoalID] + "\nBox Bonus! " + GlobalObject.cdbBoxBonus + " Bites!" );
		}
        else if (GoalID == "Bears")
		{
			gameController.SendMessage("displayGoalInfo", this.global.goalsMessages[GoalID] + "\nBox Bonus! " + GlobalObject.muddyBearsBonus + " Bites!" );
		}
        else if (GoalID == "Sqwigglies")
		{
			gameController.SendMessage("displayGoalInfo", this.global.goalsMessages[GoalID] + "\nBox Bonus! " + GlobalObject.sqwigglesBonus + " Bites!" );
		}
		else
		{
			gameController.SendMessage("displayGoalInfo", this.global.goalsMessages[GoalID] );
		}
		
	}
}
