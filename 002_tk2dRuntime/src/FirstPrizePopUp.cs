/*
 * Pop-up for a newly won prize: setImage turns a prize resource name into a display title, and the
 * pop-up closes itself four seconds after being enabled. OpenPrizes asks the table scene
 * controller to show the prize list and plays the outro. On disable it clears the global pop-up
 * slot. If goals are queued, it also removes this ID from the queue, records it under PopID and
 * asks the global queue for the next entry.
 */
using UnityEngine;

public class FirstPrizePopUp : MonoBehaviour {
    public GameObject itemTitleTxt;
    public GameObject thumbImage;
    private string id;
    private GameObject globalObject;
    private GlobalObject global;

	// Use this for initialization
	public void OnEnable() {
			globalObject = GameObject.FindGameObjectWithTag("GlobalObject");
            global = globalObject.GetComponent<GlobalObject>();
            gameObject.animation.Play("PopupIntro");

            // Invoke runs Close after four seconds, and Close then waits one more second before
            // destroying the object.
            Invoke("Close", 4.0f);
	}

    /// <summary>
    /// Kept as id so that OnDisable can remove the same entry from the global queue.
    /// </summary>
    public void setImage(string name) {
        id = name;
        string prizeTitle;
        switch (name) {
            case "Prize-Frisbee":
                prizeTitle = "Flying Disc";
                break;
            case "Prize-ToyHorn":
                prizeTitle = "Horn";
                break;
            case "Prize-GreenWatch":
                prizeTitle = "Green Watch";
                break;
            case "Prize-CDB":
                prizeTitle = "Cookie Dough Bites";
                break;
            case "Prize-YoYo":
                prizeTitle = "Yo-Yo";
                break;
            case "Prize-CellPhone":
                prizeTitle = "Cell Phone";
                break;
            case "Prize-MuddyBears":
                prizeTitle = "Muddy Bears";
                break;
            case "Prize-Top":
                prizeTitle = "Spinning Top";
                break;
            case "Prize-Soccerball":
                prizeTitle = "Soccer Ball";
                break;
            case "Prize-PinkWatch":
                prizeTitle = "Pink Watch";
                break;
            default:
                // A name with no listed title loses its first six characters, the length of
                // "Prize-", so "Prize-Guitar" shows as "Guitar".
                prizeTitle = name.Substring(6, name.Length - 6);
                break;
        }
        itemTitleTxt.SendMessage("SetText", prizeTitle);
    }

    public void OpenPrizes() {
        GameObject tableSceneController = GameObject.FindGameObjectWithTag("TableSceneController");
        tableSceneController.SendMessage("ShowPrizes");
        
        gameObject.animation.Play("PopupOutro");
    }

	public void Close() {
        gameObject.animation.Play("PopupOutro");
        Destroy(gameObject, 1f);
	}

    public void OnDisable() {
        global.popUpClone = null;
        if (global.queueGoal.Count > 0)
        {
            global.removeFromQueue(id);
            PlayerPrefs.SetInt("PopID" + id, 1);
            global.checkQueue(string.Empty);
        }
        Destroy(gameObject);
	}
}
