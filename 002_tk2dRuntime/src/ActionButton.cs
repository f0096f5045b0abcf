using UnityEngine;

public class ActionButton : MonoBehaviour 
{	
	public GameObject Button_On, Button_Off;
	
	public bool startHidden;

	// Use this for initialization
	public void Start () 
	{
		if(startHidden)
		{
			hideButton();
			
		}
		else
		{
			showButton();
		}
	}
	
	// Update is called once per frame
	public void Update () 
	{
	
	}
	
	//enable this button when it's pressed
	public void enableButton(){
		gameObject.SetActiveRecursively(true);
		Button_On.renderer.enabled=true;
		Button_Off.renderer.enabled=false;
		
	}
	
	//disable this button when another button is pressed
	public void disableButton(){
		gameObject.SetActiveRecursively(true);
		Button_On.renderer.enabled=false;
		Button_Off.renderer.enabled=true;
		
	}
	
	//disable this button and children
	public void hideButton(){
		gameObject.SetActiveRecursively(false);
		
	}
	
	//enable this button and children
	public void showButton(){
		gameObject.SetActiveRecursively(true);
		
	}

}
