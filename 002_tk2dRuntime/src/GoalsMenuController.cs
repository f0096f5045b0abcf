/*
 * The goals menu's GameController. A tapped GoalItem sends displayGoalInfo with the goal's text,
 * which is shown in a new GoalPopUp.
 */
using UnityEngine;

public class GoalsMenuController : MonoBehaviour {

	public void displayGoalInfo(string message) {
		GameObject goalPopUp = Instantiate(Resources.Load("GoalPopUp")) as GameObject;
		goalPopUp.SendMessage("GoalInfo", message);
	}
}
