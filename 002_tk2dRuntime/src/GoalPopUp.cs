/*
 * Shows a goal message through SetText; Close plays the outro and destroys the pop-up after one
 * second.
 */
using UnityEngine;

public class GoalPopUp : MonoBehaviour {
    public GameObject messageObject;

    public void GoalInfo(string message) {
        messageObject.SendMessage("SetText", message);
    }

	public void Close() {
		gameObject.animation.Play("PopupOutro");
        Destroy(gameObject, 1f);
	}
}
