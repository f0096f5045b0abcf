/*
 * Lives on the game's one persistent object, tagged GlobalObject, beside GoalsManager and
 * BiteTimeManager. It holds the goal thresholds, ids and texts, the queue of goal and first-prize
 * pop-ups, the levels at which prizes unlock, and receives the store, offer and analytics messages
 * the menus send, passing them to the plugins (stand-ins in stubs/Prime31.cs).
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class GlobalObject : MonoBehaviour {

	public static string whereAmI;
	public static int goalsKeyCount;

	// Bites a scored prize box adds (PrizeScript) and GoalItem shows.
	public static int cdbBoxBonus = 10;
	public static int muddyBearsBonus = 10;
	public static int sqwigglesBonus = 10;

	public enum AndroidAPIType { Google, Amazon };
	public static AndroidAPIType Api = AndroidAPIType.Google;

	// Goal thresholds, read with int.Parse by the scoring scripts: three rising tiers per bite.
	public static string Original1 = "50";
	public static string Original2 = "250";
	public static string Original3 = "1000";
	public static string RedVelevet1 = "25";
	public static string RedVelevet2 = "100";
	public static string RedVelevet3 = "500";
	public static string Cupcake1 = "25";
	public static string Cupcake2 = "100";
	public static string Cupcake3 = "500";
	public static string PeanutButter1 = "25";
	public static string PeanutButter2 = "100";
	public static string PeanutButter3 = "500";
	public static string FudgeBrownie1 = "25";
	public static string FudgeBrownie2 = "100";
	public static string FudgeBrownie3 = "500";
	public static string CookiesCream1 = "25";
	public static string CookiesCream2 = "100";
	public static string CookiesCream3 = "500";
	public static string MuddyBear1 = "25";
	public static string MuddyBear2 = "100";
	public static string MuddyBear3 = "500";
	public static string GreenSnakes1 = "25";
	public static string GreenSnakes2 = "100";
	public static string GreenSnakes3 = "500";
	public static string PinkSnakes1 = "25";
	public static string PinkSnakes2 = "100";
	public static string PinkSnakes3 = "500";
	public static string CherryBomb1 = "5";
	public static string CherryBomb2 = "25";
	public static string CherryBomb3 = "100";
	public static string Coin1 = "5";
	public static string Coin2 = "25";
	public static string Coin3 = "100";
	public static string BigCandy1 = "5";
	public static string BigCandy2 = "25";
	public static string BigCandy3 = "100";

	// Prize goals: how many times the prize must be scored.
	public static string Football = "5";
	public static string Frisbee = "5";
	public static string Binoculars = "5";
	public static string CDBCandy = "5";
	public static string PinkPhone = "5";
	public static string Dinosaur = "5";
	public static string GreenWatch = "5";
	public static string Guitar = "5";
	public static string Lizard = "5";
	public static string Bears = "5";
	public static string PinkWatch = "5";
	public static string Soccer = "5";
	public static string Sqwigglies = "5";
	public static string BlackGlasses = "5";
	public static string Top = "5";
	public static string Whistle = "5";
	public static string YoYo = "5";
	public static string Horn = "5";

	// Every goal id in display order, and each id's text; both filled in Awake.
	public List<string> goalsKeys = new List<string>();
	public Dictionary<string, string> goalsMessages = new Dictionary<string, string>();

	// Goal ids waiting for their pop-up, in order, with the prefab each is shown in.
	public List<string> queueGoal = new List<string>();
	List<string> queuePrefab = new List<string>();
	public GameObject popUpClone;

	// True while a completed level's stats are coming; queued pop-ups wait until it is false.
	public bool nextLevelCommingSoon;

	// The CurrentLevel from which PrizeAction.showPrize can first draw each prize: the prize's case
	// number there times 3 (the draw goes up to CurrentLevel / 3).
	public string prizeYoYoUnlocked = "0";
	public string prizeFrisbeeUnlocked = "3";
	public string prizeToyHornUnlocked = "12";
	public string prizeFootballUnlocked = "6";
	public string prizeBinocularsUnlocked = "27";
	public string prizeGuitarUunlocked = "15";
	public string prizeMuddyBearsUnlocked = "18";
	public string prizeCellPhoneUnlocked = "30";
	public string prizeGreenWatchUnlocked = "33";
	public string prizeSunglassesUnlocked = "42";
	public string prizeTopUnlocked = "45";
	public string prizeWhistleUnlocked = "48";
	public string prizeLizardUnlocked = "51";
	public string prizeDinoUnlocked = "54";

	public void Awake() {
		DontDestroyOnLoad(gameObject);

		int longSide = Mathf.Max(Screen.width, Screen.height);
		bool portrait = Screen.height > Screen.width;
		if (longSide <= 480) {
			AndroidScreenTypes.screenType = portrait ? AndroidScreenTypes.ScreenTypes.HVGA_P : AndroidScreenTypes.ScreenTypes.HVGA_L;
		} else if (longSide <= 800) {
			AndroidScreenTypes.screenType = portrait ? AndroidScreenTypes.ScreenTypes.WVGA_P : AndroidScreenTypes.ScreenTypes.WVGA_L;
		} else if (longSide <= 854) {
			AndroidScreenTypes.screenType = portrait ? AndroidScreenTypes.ScreenTypes.FWVGA_P : AndroidScreenTypes.ScreenTypes.FWVGA_L;
		} else if (longSide <= 1024) {
			AndroidScreenTypes.screenType = portrait ? AndroidScreenTypes.ScreenTypes.WSVGA_P : AndroidScreenTypes.ScreenTypes.WSVGA_L;
		} else {
			AndroidScreenTypes.screenType = portrait ? AndroidScreenTypes.ScreenTypes.WXVGA_P : AndroidScreenTypes.ScreenTypes.WXVGA_L;
		}

		addGoal("Original1", "Score " + Original1 + " Cookie Dough Bites");
		addGoal("Original2", "Score " + Original2 + " Cookie Dough Bites");
		addGoal("Original3", "Score " + Original3 + " Cookie Dough Bites");
		addGoal("RedVelevet1", "Score " + RedVelevet1 + " Red Velvet Cupcake Bites");
		addGoal("RedVelevet2", "Score " + RedVelevet2 + " Red Velvet Cupcake Bites");
		addGoal("RedVelevet3", "Score " + RedVelevet3 + " Red Velvet Cupcake Bites");
		addGoal("Cupcake1", "Score " + Cupcake1 + " Cupcake Bites");
		addGoal("Cupcake2", "Score " + Cupcake2 + " Cupcake Bites");
		addGoal("Cupcake3", "Score " + Cupcake3 + " Cupcake Bites");
		addGoal("PeanutButter1", "Score " + PeanutButter1 + " Peanut Butter Bites");
		addGoal("PeanutButter2", "Score " + PeanutButter2 + " Peanut Butter Bites");
		addGoal("PeanutButter3", "Score " + PeanutButter3 + " Peanut Butter Bites");
		addGoal("FudgeBrownie1", "Score " + FudgeBrownie1 + " Fudge Brownie Bites");
		addGoal("FudgeBrownie2", "Score " + FudgeBrownie2 + " Fudge Brownie Bites");
		addGoal("FudgeBrownie3", "Score " + FudgeBrownie3 + " Fudge Brownie Bites");
		addGoal("CookiesCream1", "Score " + CookiesCream1 + " Cookies 'N Cream Bites");
		addGoal("CookiesCream2", "Score " + CookiesCream2 + " Cookies 'N Cream Bites");
		addGoal("CookiesCream3", "Score " + CookiesCream3 + " Cookies 'N Cream Bites");
		addGoal("MuddyBear1", "Score " + MuddyBear1 + " Muddy Bears");
		addGoal("MuddyBear2", "Score " + MuddyBear2 + " Muddy Bears");
		addGoal("MuddyBear3", "Score " + MuddyBear3 + " Muddy Bears");
		addGoal("GreenSnakes1", "Score " + GreenSnakes1 + " Green Sqwigglies");
		addGoal("GreenSnakes2", "Score " + GreenSnakes2 + " Green Sqwigglies");
		addGoal("GreenSnakes3", "Score " + GreenSnakes3 + " Green Sqwigglies");
		addGoal("PinkSnakes1", "Score " + PinkSnakes1 + " Pink Sqwigglies");
		addGoal("PinkSnakes2", "Score " + PinkSnakes2 + " Pink Sqwigglies");
		addGoal("PinkSnakes3", "Score " + PinkSnakes3 + " Pink Sqwigglies");
		addGoal("CherryBomb1", "Score " + CherryBomb1 + " Cherry Bombs");
		addGoal("CherryBomb2", "Score " + CherryBomb2 + " Cherry Bombs");
		addGoal("CherryBomb3", "Score " + CherryBomb3 + " Cherry Bombs");
		addGoal("Coin1", "Score " + Coin1 + " Prize Coins");
		addGoal("Coin2", "Score " + Coin2 + " Prize Coins");
		addGoal("Coin3", "Score " + Coin3 + " Prize Coins");
		addGoal("BigCandy1", "Score " + BigCandy1 + " Big Bites");
		addGoal("BigCandy2", "Score " + BigCandy2 + " Big Bites");
		addGoal("BigCandy3", "Score " + BigCandy3 + " Big Bites");

		addGoal("Football", "Score the Football " + Football + " times");
		addGoal("Frisbee", "Score the Flying Disc " + Frisbee + " times");
		addGoal("Binoculars", "Score the Binoculars " + Binoculars + " times");
		addGoal("CDBCandy", "Score the Cookie Dough Bites box " + CDBCandy + " times");
		addGoal("PinkPhone", "Score the Cell Phone " + PinkPhone + " times");
		addGoal("Dinosaur", "Score the Dino " + Dinosaur + " times");
		addGoal("GreenWatch", "Score the Green Watch " + GreenWatch + " times");
		addGoal("Guitar", "Score the Guitar " + Guitar + " times");
		addGoal("Lizard", "Score the Lizard " + Lizard + " times");
		addGoal("Bears", "Score the Muddy Bears box " + Bears + " times");
		addGoal("PinkWatch", "Score the Pink Watch " + PinkWatch + " times");
		addGoal("Soccer", "Score the Soccer Ball " + Soccer + " times");
		addGoal("Sqwigglies", "Score the Sqwigglies box " + Sqwigglies + " times");
		addGoal("BlackGlasses", "Score the Sunglasses " + BlackGlasses + " times");
		addGoal("Top", "Score the Spinning Top " + Top + " times");
		addGoal("Whistle", "Score the Whistle " + Whistle + " times");
		addGoal("YoYo", "Score the Yo-Yo " + YoYo + " times");
		addGoal("Horn", "Score the Horn " + Horn + " times");

		// The score windows of GoalsManager.SetScoreGoal; 1000000point is submitted from 100000.
		addGoal("1point", "Score your first point");
		addGoal("100point", "Score 100 points");
		addGoal("1000point", "Score 1000 points");
		addGoal("10000point", "Score 10000 points");
		addGoal("50000point", "Score 50000 points");
		addGoal("1000000point", "Score 100000 points");
	}

	void addGoal(string id, string message) {
		goalsKeys.Add(id);
		goalsMessages.Add(id, message);
	}

	// Queues the id with its pop-up prefab, once, and shows it if nothing else is showing.
	public void addToQueue(string id, string prefabName) {
		if (!queueGoal.Contains(id)) {
			queueGoal.Add(id);
			queuePrefab.Add(prefabName);
		}
		checkQueue(id);
	}

	// Shows the first queued id in its prefab, unless a pop-up is showing or a level's stats are
	// coming. The id stays queued until its pop-up calls removeFromQueue as it closes. Whatever id
	// is passed, the first one queued is shown.
	public void checkQueue(string id) {
		if (popUpClone == null && !nextLevelCommingSoon && queueGoal.Count > 0) {
			popUpClone = Instantiate(Resources.Load(queuePrefab[0])) as GameObject;
			popUpClone.SendMessage("setImage", queueGoal[0]);
		}
	}

	public void removeFromQueue(string id) {
		int i = queueGoal.IndexOf(id);
		if (i >= 0) {
			queueGoal.RemoveAt(i);
			queuePrefab.RemoveAt(i);
		}
	}

	public void TrackEvent(string category, string name) {
		Analytics.LogEvent(category, name);
	}

	// The buyer (IAPItem, MainMenuController) stores prodShortName, the PlayerPrefs key that counts
	// the item, and productQuantity before sending this; only a paid purchase adds to that count.
	public void PurchaseProduct(string productId) {
		if (Billing.Purchase(productId)) {
			string prodShortName = PlayerPrefs.GetString("prodShortName");
			int productQuantity = PlayerPrefs.GetInt("productQuantity");
			PlayerPrefs.SetInt(prodShortName, PlayerPrefs.GetInt(prodShortName) + productQuantity);
		}
	}

	// Restored purchases are the tables, owned under their product id (as MainMenuController reads
	// them).
	public void RestorePurchases() {
		foreach (string productId in Billing.Restore()) {
			PlayerPrefs.SetInt(productId, 1);
		}
	}

	public void InitCustomOffer() {
		Ads.ShowVideoOffer(PlayerPrefs.GetString("FlurryClipHook"));
	}

	public void ShowTapjoyOffers() {
		Ads.ShowOfferWall();
	}

	public void DisplayMoreApps() {
		Ads.ShowMoreApps();
	}

	public void DisplayAdForLocation(string place) {
		Ads.ShowAd(place);
	}

	public void tapjoyPoints(string amount) {
		Ads.AwardPoints(int.Parse(amount));
	}

	public void LikeStatusChanged(string status) {
		if (status == "TRUE") {
			PlayerPrefs.SetInt("FacebookPoints", 1);
		}
	}

	// The menu's music stops while the offer is up.
	public void soundPause(GameObject music) {
		music.audio.Stop();
	}
}
