/*
 * Widens its object once, at Awake, by adding a fixed amount to its X scale. The amount depends on
 * the detected screen type and on whether the current place is the main menu. The addition is
 * relative, so a scale of 1 on HVGA_P becomes 1.23. Both tables match except WXVGA_P, which adds
 * 0.22 in the main menu and 0.23 elsewhere; any unlisted type adds 0.1.
 */
using UnityEngine;

public class ScaleBackground : MonoBehaviour {
	
	public void Awake () {
		// The two logs print the screen type and location that decide the amount.
		Debug.Log("screenRez >" + AndroidScreenTypes.screenType);
		Debug.Log("here >" + GlobalObject.whereAmI);
		// Only the exact string "MainMenu" selects the first table.
		if(GlobalObject.whereAmI == "MainMenu") {
			switch (AndroidScreenTypes.screenType) {
			case AndroidScreenTypes.ScreenTypes.HVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.23f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.WVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.1f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.FWVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.1f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.WSVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.18f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.WXVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.22f,0,0);
				break;
			default:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.1f,0,0);
				break;
			}
		}
		else {
			switch (AndroidScreenTypes.screenType) {
			case AndroidScreenTypes.ScreenTypes.HVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.23f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.WVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.1f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.FWVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.1f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.WSVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.18f,0,0);
				break;
			case AndroidScreenTypes.ScreenTypes.WXVGA_P:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.23f,0,0);
				break;
			default:
				gameObject.transform.localScale = gameObject.transform.localScale + new Vector3(0.1f,0,0);
				break;
			}
		}
	}
}
