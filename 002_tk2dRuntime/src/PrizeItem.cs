/*
 * Sits on each prize of the prizes menu, beside its PrizeScript. ChooseItem, while the menu has no
 * dialog and its panel is at rest, stores what PrizeBoxController reads (the prize's prefab name,
 * scale, rotation and display name), tells the menu a dialog is up and loads the PrizeBox level
 * additively.
 */
using UnityEngine;

public class PrizeItem : MonoBehaviour {

	public string itemDisplayName;

	public void ChooseItem() {
		GameObject gameController = GameObject.FindWithTag("GameController");
		PrizesMenuController pmc = gameController.GetComponent<PrizesMenuController>();
		if (pmc.isAtRest && !pmc.isDialogPresent) {
			PrizeScript prizeScript = GetComponent<PrizeScript>();
			PlayerPrefs.SetString("selectedPrize", prizeScript.prizeName);
			PlayerPrefs.SetFloat("selectedPrizeScale", transform.localScale.x);
			PlayerPrefs.SetFloat("selectedPrizeRotX", transform.eulerAngles.x);
			PlayerPrefs.SetFloat("selectedPrizeRotY", transform.eulerAngles.y);
			PlayerPrefs.SetFloat("selectedPrizeRotZ", transform.eulerAngles.z);
			PlayerPrefs.SetString("prizeDisplayName", itemDisplayName);
			pmc.loadDialogBox();
			Application.LoadLevelAdditiveAsync("PrizeBox");
		}
	}
}
