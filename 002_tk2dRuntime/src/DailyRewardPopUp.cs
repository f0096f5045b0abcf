/*
 * Reward pop-up with four day slots: each DayN method forwards an image name to its slot through
 * ShowImage, and each counterDayN method sends a quantity as text through SetText. OnEnable caches
 * the GameController and plays the intro. Close plays the outro and destroys the object one second
 * later, and OnDestroy then hands focus back through GetFocus.
 */
using UnityEngine;

public class DailyRewardPopUp : MonoBehaviour {

    public GameObject day1;
    public GameObject day2;
    public GameObject day3;
    public GameObject day4;
    public GameObject day1Counter;
    public GameObject day2Counter;
    public GameObject day3Counter;
    public GameObject day4Counter;
    public GameObject popUp;


    /// <summary>
    /// Found in OnEnable and used by OnDestroy, so the pop-up must have been enabled before it is
    /// destroyed.
    /// </summary>
    private GameObject gc;

    public void OnEnable(){

        gc = GameObject.FindGameObjectWithTag("GameController");
        popUp.animation.Play("PopupIntro");
    }

    public void Day1(string imgName){
        day1.SendMessage("ShowImage", imgName);
    }
    public void Day2(string imgName){
        day2.SendMessage("ShowImage", imgName);
    }
    public void Day3(string imgName){
        day3.SendMessage("ShowImage", imgName);
    }
    public void Day4(string imgName){
        day4.SendMessage("ShowImage", imgName);
    }
    public void counterDay1(int quantity){
        day1Counter.SendMessage("SetText", quantity.ToString());
    }
    public void counterDay2(int quantity){
        day2Counter.SendMessage("SetText", quantity.ToString());
    }
    public void counterDay3(int quantity){
        day3Counter.SendMessage("SetText", quantity.ToString());
    }
    public void counterDay4(int quantity){
        day4Counter.SendMessage("SetText", quantity.ToString());
    }
	public void Close() {
		popUp.animation.Play("PopupOutro");
        Destroy(gameObject, 1f);
	}

    public void OnDestroy() {
        gc.SendMessage("GetFocus");
    }


}
