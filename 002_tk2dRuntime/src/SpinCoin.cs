/*
 * Half a second after each enable, spawns a StarSpraySmall effect at x 0, 10 units below this
 * object, and removes it after two seconds.
 */
using UnityEngine;

public class SpinCoin : MonoBehaviour {

	bool spin;
	
	// Use this for initialization
	public void OnEnable(){
		
		Invoke("showFx", 0.5f);
		
	}
	
	public void showFx(){
		
		GameObject g = (GameObject)Instantiate(Resources.Load("StarSpraySmall"), new Vector3(0,this.gameObject.transform.position.y-10,-10),Quaternion.identity);
		Destroy(g,2);
		
	}
		
	
}
