using UnityEngine;

public class StorePopUp : MonoBehaviour {

	/*****************************************************
	 * This class handles the store pop up page functions
	 */		
	private enum BiteTypes {Original, Velvet, Cupcake, Cinnamon, PeanutButter, FudgeBrownie, CnC, MuddyBear, GreenSquiggle, PinkSquiggle, CherryBomb, SuperSize, PrizeCoin, ShakeTable, RaiseWalls};
	public GameObject imageText;
	public GameObject image;
	private GameObject levelStatsPupup;
	private GameObject fastPrizePupup;
	
	public void OnEnable () {
		gameObject.animation.Play("PopupIntro");
	}
	
	//The string variable ID tells pop up page which key was pressed
	public void imageID (string ID){
		Debug.Log("Store bite "+ID);
	
		//Parse the ID into an enum to use a switch statement
		string id = ID.Substring(4,ID.Length-4);
		BiteTypes biteType = (BiteTypes) System.Enum.Parse(typeof(BiteTypes), id);
		
		//The turns on the respected key image and text on the pop up page
		switch(biteType)
		{
		case BiteTypes.Original:
			imageText.SendMessage("SetText","Cookie Dough Bites?");
			image.SendMessage("ShowImage","CDB_Bite_Org_Off");
			break;
		

		case BiteTypes.Velvet:
			imageText.SendMessage("SetText","Red Velvet Cupcake Bites?");
			image.SendMessage("ShowImage","CDB_Bite_Velvet_Off");
			break;
			

		case BiteTypes.Cupcake:
			imageText.SendMessage("SetText","Cupcake Bites?");
			image.SendMessage("ShowImage","CDB_Bite_Cup_Cake_Off");
			break;
			

		case BiteTypes.Cinnamon:
			imageText.SendMessage("SetText","Cinnamon Bites?");
			image.SendMessage("ShowImage","CDB_Bite_Cinnamon_Off");
			break;
			
		
		case BiteTypes.PeanutButter:
			imageText.SendMessage("SetText","Peanut Butter Bites?");
			image.SendMessage("ShowImage","CDB_Bite_Peanut_Butter_Off");
			break;
			
		
		case BiteTypes.FudgeBrownie:
			imageText.SendMessage("SetText","Fudge Brownie Bites?");
			image.SendMessage("ShowImage","CDB_Bite_Fudge_Off");
			break;
			
	
		case BiteTypes.CnC:
			imageText.SendMessage("SetText","Cookies 'N Cream?");
			image.SendMessage("ShowImage","CDB_Bite_CnC_Off");
			break;
			

		case BiteTypes.MuddyBear:
			imageText.SendMessage("SetText","Muddy Bears?");
			image.SendMessage("ShowImage","Muddy_Bear_Off");
			break;
			

		case BiteTypes.GreenSquiggle:
			imageText.SendMessage("SetText","Green Sqwigglies?");
			image.SendMessage("ShowImage","Squiggle_Green_Off");
			break;
			

		case BiteTypes.PinkSquiggle:
			imageText.SendMessage("SetText","Pink Sqwigglies?");
			image.SendMessage("ShowImage","Squiggle_Off");
			break;
			

		case BiteTypes.CherryBomb:
			imageText.SendMessage("SetText","Cherry Bombs?");
			image.SendMessage("ShowImage","Cherry_Bomb_Off");
			break;
			

		case BiteTypes.SuperSize:
			imageText.SendMessage("SetText","Big Bites?");
			image.SendMessage("ShowImage","Super_Size_Off");
			break;
			

		case BiteTypes.PrizeCoin:
			imageText.SendMessage("SetText","Prize Coins?");
			image.SendMessage("ShowImage","Prize_Coin_Off");
			break;
			
			
		case BiteTypes.ShakeTable:
			imageText.SendMessage("SetText","Tilt Machine PowerUps?");
			image.SendMessage("ShowImage","Shake_Table_Off");
			break;
		

		case BiteTypes.RaiseWalls:
			imageText.SendMessage("SetText","Raise Wall Powerups?");
			image.SendMessage("ShowImage","Raise_Walls_Off");
			break;
			
				
		}
		
	}
	
	public void Update(){
		//Check to see if level stats popups or prize coin popups are present on the scene.
		//If either of them is on the pop up screen then destry this object. This handles an
		//issue where the player received more than one pop up screen enabled in the same scene.
		levelStatsPupup = GameObject.FindGameObjectWithTag("Popup");
		fastPrizePupup = GameObject.Find("FirstPrizePopup(Clone)");
		
		if(levelStatsPupup)	{
			Debug.Log("StorePopUp Found This object: " + levelStatsPupup);
			Destroy(gameObject);
		}
			
		if (fastPrizePupup)	{
				Destroy(fastPrizePupup);
		}
		
	}
	
	//Animation for closing the pop up page and destroy it
	public void Close(){
		gameObject.animation.Play("PopupOutro");
		Destroy(gameObject, 1f);
	}
	
	public void CloseToStore(){
		GameObject tableSceneController = GameObject.FindGameObjectWithTag("TableSceneController");
		tableSceneController.SendMessage("ShowStore");
		gameObject.animation.Play("PopupOutro");	
	}
	
	public void OnDisable(){
		Destroy(gameObject);
	}
	
	
}
