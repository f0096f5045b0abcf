/*
 * Goal pop-up that looks up a goal's message in the shared GlobalObject and shows it. When
 * disabled it clears the global pop-up slot, records the goal under PopID and lets the global
 * queue present the next one.
 */
using UnityEngine;

public class FastGoalPopUp : MonoBehaviour {
    public GameObject goalTitleText;
    public GameObject goalText;
	private GameObject globalObject;
    private GlobalObject global;
    private string id;
	// Use this for initialization
	
	public void OnEnable() {
		globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
        global = globalObject.GetComponent<GlobalObject>();
        gameObject.animation.Play("PopupIntro");
        
	}
	
	public void setImage ( string GoalID){
        // A null or unknown ID leaves both id and the text unchanged.
        if (GoalID != null &&
        global.goalsMessages.ContainsKey(GoalID))
        {
            id = GoalID;

            foreach (string key in global.goalsMessages.Keys) {
                if (key == id) {
                    goalText.SendMessage("SetText", global.goalsMessages[id]);
                }
            }
        }
	}
    public void OnDisable()
    {
        global.popUpClone = null;
        if (global.queueGoal.Count > 0)
        {
            global.removeFromQueue(id);
            PlayerPrefs.SetInt("PopID" + id, 1);
            global.checkQueue(string.Empty);
        }
    }
}
