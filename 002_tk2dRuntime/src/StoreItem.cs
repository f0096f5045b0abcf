/*
 * Store entry priced with an integer cost: Start works out whether it is locked from a saved flag
 * under productID. When the store panel is at rest and no dialog is open, ChooseItem stores
 * productID as selectedProduct and opens the StoreBox scene additively.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour {
    
    public string itemDisplayName;
    public string itemShortName;
    public string itemType;
    public string productID;
    public int productCost;

    public GameObject lockedObject;
    public GameObject quantityObject;
    public GameObject priceObject;
    private bool locked = true;

    public void Start() {
        UpdateLockedStatus();
    }

    public void UpdateLockedStatus() {
        int isUnlocked = 0;
        if (productID != string.Empty) {
            isUnlocked = PlayerPrefs.GetInt(productID);
        }
        // An empty productID or a cost below 1, for example 0, always counts as unlocked.
        if (productID == string.Empty || productCost < 1) {
            locked = false;
        } else {
            locked = (isUnlocked <= 0);
        }
    }

    public void ChooseItem() {
        GameObject gameController = GameObject.FindWithTag("GameController");
        StoreMenuController smc = gameController.GetComponent<StoreMenuController>();        
        if (smc.isPanelFixed && !smc.isDialogPresent) {
            SendMessage("PlayRandom");

            gameController.SendMessage("setRefreshItem", gameObject);   //Send carry over item
            PlayerPrefs.SetString("selectedProduct", productID);
            smc.loadDialogBox();
            Application.LoadLevelAdditiveAsync("StoreBox");
        }
    }

}
