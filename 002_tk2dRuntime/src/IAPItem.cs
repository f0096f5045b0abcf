/*
 * Store entry for an in-app purchase: Start publishes the item's price and shows or hides its lock
 * overlay from the saved unlock state. When the store panel is at rest and no dialog is open,
 * ChooseItem passes a locked item's details through PlayerPrefs and opens the StoreBox scene
 * additively. The Click methods hand offer, reward and like actions to the GlobalObject and pause
 * or stop the store's music.
 */
using UnityEngine;

public class IAPItem : MonoBehaviour {
    
    public string itemDisplayName;
    public string itemShortName;
    public string itemType;
    public string productID;
    public string productCost;
    public int productQuantity;

    public bool isUnlockable = false;
    public string thumbResource;

    public GameObject lockedObject;
    private bool locked = true;

    public void Start() {
        // PullPrice runs first because it may set an empty productCost to "0.00", which
        // UpdateLockedStatus then treats as free.
        PullPrice();
        UpdateLockedStatus();
    }

    public void PullPrice() {
        // A price cached under productID + ".Price" takes priority. Only when none is cached does
        // productCost, defaulting to "0.00", become the published purchaseCost.
        string cost = PlayerPrefs.GetString(productID + ".Price");
        if (cost == string.Empty) {
            if (productCost == string.Empty) {
                productCost = "0.00";
            }
            cost = productCost;
        }
        PlayerPrefs.SetString("purchaseCost", cost);
    }

    public void UpdateLockedStatus() {
        if (isUnlockable) {
            int isUnlocked = 0;
            if (productID != string.Empty) {
                // The unlock flag is read under itemShortName, while productID only decides
                // whether it is read at all.
                isUnlocked = PlayerPrefs.GetInt(itemShortName);
            }
            // Example: a productCost of "" with no cached price becomes "0.00", and the item
            // unlocks. With a cached price, productCost stays "" and the saved flag decides.
            if (productID == string.Empty || productCost == "0.00") {
                locked = false;
            } else {
                locked = (isUnlocked <= 0);
            }

            if (locked) {
                lockedObject.renderer.enabled = true;
            } else {
                lockedObject.renderer.enabled = false;
            }
        }
    }

    public void ChooseItem() {
        GameObject gameController = GameObject.FindWithTag("GameController");
        StoreMenuController smc = gameController.GetComponent<StoreMenuController>();
        if (smc.isPanelFixed && !smc.isDialogPresent) {
            SendMessage("PlayRandom");
            // An unlocked item only plays the click sound; the purchase dialog opens only for a
            // locked one.
            if (locked) {
                gameController.SendMessage("setRefreshItem", gameObject);   //Send carry over item
                PullPrice();
                PlayerPrefs.SetString("popupType", "purchase");
                PlayerPrefs.SetString("purchaseItem", productID);
                PlayerPrefs.SetString("productName", itemDisplayName);
                PlayerPrefs.SetString("prodShortName", itemShortName);
                PlayerPrefs.SetInt("productQuantity", productQuantity);
                PlayerPrefs.SetString("productType", itemType);
                PlayerPrefs.SetString("thumbResource", thumbResource);
                smc.loadDialogBox();
                Application.LoadLevelAdditiveAsync("StoreBox");
            }
        }
    }

    public void ClickFlurry() {
        Debug.Log("Click Flurry (Store)");
        GameObject global = GameObject.FindWithTag("GlobalObject");

        GameObject gameController = GameObject.FindWithTag("GameController");
        StoreMenuController menuController = gameController.GetComponent<StoreMenuController>();

        // The reward code and clip hook are written to PlayerPrefs before InitCustomOffer is sent.
        PlayerPrefs.SetInt("FlurryReward", 2);
        PlayerPrefs.SetString("FlurryClipHook", "Free-Bites-Button");

        global.SendMessage("InitCustomOffer");
        global.SendMessage("soundPause", menuController.menuMusic);
    }

    public void ClickTapJoy() {
        Debug.Log("Click TapJoy (Store)");
        GameObject global = GameObject.FindWithTag("GlobalObject");

        GameObject gameController = GameObject.FindWithTag("GameController");
        StoreMenuController menuController = gameController.GetComponent<StoreMenuController>();

        global.SendMessage("ShowTapjoyOffers");
        global.SendMessage("soundPause", menuController.menuMusic);
    }

    public void ClickFacebook() {
        Debug.Log("Click Facebook (Store)");
        GameObject global = GameObject.FindWithTag("GlobalObject");

        GameObject gameController = GameObject.FindWithTag("GameController");
        StoreMenuController menuController = gameController.GetComponent<StoreMenuController>();

        menuController.menuMusic.audio.Stop();
        global.SendMessage("LikeStatusChanged", "TRUE");
    }
}
