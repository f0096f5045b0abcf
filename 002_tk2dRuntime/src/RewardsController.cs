/*
 * Runs a daily reward cycle. Start builds a 26-entry reward table keyed Day1 to Day26, stamps a
 * start time in PlayerPrefs when none is set, and opens the rewards popup once at least a day has
 * passed since that stamp. popUp advances the stored reward count, shows that day's reward and the
 * next three, and adds the current reward's quantity to the player's count for that product. Once
 * the count reaches 26, a later popup restarts it and raises rewards22DayCount, which enlarges the
 * quantities in tables built by later Starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class RewardsController : MonoBehaviour {

	/// <summary>
	/// HOURS holds the seconds in one hour, so HOURS*24 is 86400 and HOURS*48 is 172800, the same
	/// unit GetCurrentTimestamp returns.
	/// </summary>
	const int HOURS = 3600;

	int startTime;
	int currentTime;
	int rewardsCount;
	int rewards22DayCount;

	private GameObject popupClone;


	public Dictionary<string , DailyReward> DailyRewardList;


	public void Start()
	{
		rewards22DayCount = PlayerPrefs.GetInt("rewards22DayCount");



		DailyRewardList = new Dictionary<string, DailyReward>();

		// Each quantity adds rewards22DayCount to its base; with a bonus of 2, Day1 gives 4 and
		// Day15 gives 5.
		makeDailyReward("Day1", 2 + rewards22DayCount, "CDB-Original", "CDB_Bite_Org_Off");
		makeDailyReward("Day2", 2 + rewards22DayCount, "CDB-Velvet", "CDB_Bite_Velvet_Off");
		makeDailyReward("Day3", 2 + rewards22DayCount, "CDB-Cupcake", "CDB_Bite_Cup_Cake_Off");
		makeDailyReward("Day4", 2 + rewards22DayCount, "CDB-CnC", "CDB_Bite_CnC_Off");
		makeDailyReward("Day5", 2 + rewards22DayCount, "CDB-PeanutButter", "CDB_Bite_Peanut_Butter_Off");
		makeDailyReward("Day6", 2 + rewards22DayCount, "CDB-FudgeBrownie", "CDB_Bite_Fudge_Off");
		makeDailyReward("Day7", 2 + rewards22DayCount, "CDB-MuddyBear", "Muddy_Bear_Off");
		makeDailyReward("Day8", 1 + rewards22DayCount, "CDB-GreenSquiggle", "Squiggle_Green_Off");
		makeDailyReward("Day9", 1 + rewards22DayCount, "CDB-PinkSquiggle", "Squiggle_Off");
		makeDailyReward("Day10", 2 + rewards22DayCount, "CDB-CherryBomb", "Cherry_Bomb_Off");
		makeDailyReward("Day11", 1 + rewards22DayCount, "CDB-PrizeCoin", "Prize_Coin_Off");
		makeDailyReward("Day12", 1 + rewards22DayCount, "CDB-ShakeTable", "Shake_Table_Off");
		makeDailyReward("Day13", 1 + rewards22DayCount, "CDB-RaiseWalls", "Raise_Walls_Off");
		makeDailyReward("Day14", 2 + rewards22DayCount, "CDB-SuperSize", "Super_Size_Off");
		makeDailyReward("Day15", 3 + rewards22DayCount, "CDB-Velvet", "CDB_Bite_Velvet_Off");
		makeDailyReward("Day16", 3 + rewards22DayCount, "CDB-Cupcake", "CDB_Bite_Cup_Cake_Off");
		makeDailyReward("Day17", 3 + rewards22DayCount, "CDB-CnC", "CDB_Bite_CnC_Off");
		makeDailyReward("Day18", 3 + rewards22DayCount, "CDB-PeanutButter", "CDB_Bite_Peanut_Butter_Off");
		makeDailyReward("Day19", 3 + rewards22DayCount, "CDB-FudgeBrownie", "CDB_Bite_Fudge_Off");
		makeDailyReward("Day20", 3 + rewards22DayCount, "CDB-MuddyBear", "Muddy_Bear_Off");
		makeDailyReward("Day21", 3 + rewards22DayCount, "CDB-GreenSquiggle", "Squiggle_Green_Off");
		makeDailyReward("Day22", 3 + rewards22DayCount, "CDB-PinkSquiggle", "Squiggle_Off");
		makeDailyReward("Day23", 3 + rewards22DayCount, "CDB-CherryBomb", "Cherry_Bomb_Off");
		makeDailyReward("Day24", 3 + rewards22DayCount, "CDB-PrizeCoin", "Prize_Coin_Off");
		makeDailyReward("Day25", 3 + rewards22DayCount, "CDB-RaiseWalls", "Raise_Walls_Off");
		makeDailyReward("Day26", 3 + rewards22DayCount, "CDB-SuperSize", "Super_Size_Off");

		if(PlayerPrefs.GetInt("1stplay") == 0)
		{
			PlayerPrefs.SetInt("1stplay",1);
			Debug.LogWarning("1st play");
			rewardsCount = 1;
		}

		// The start time is stamped once and reused until a popup clears StartTimeSet, which makes
		// the next Start stamp a fresh time.
		if(PlayerPrefs.GetInt("StartTimeSet") == 0)
		{
			PlayerPrefs.SetInt("StartTimeSet",1);
			startTime = GetCurrentTimestamp();
			PlayerPrefs.SetInt("StartTime", startTime);
		}
		else
		{
			startTime = PlayerPrefs.GetInt("StartTime");
		}

		// With PopUpShown nonzero the time checks are skipped entirely.
		if(PlayerPrefs.GetInt("PopUpShown") == 0)
		{
			int elapsed =  GetCurrentTimestamp() - startTime;
			int elapsedAgain =  GetCurrentTimestamp() - startTime;

			// Both branches reset the timer and show the popup, and together they cover every
			// elapsed time of 86400 seconds or more; under a day nothing happens.
			if(elapsed > HOURS*48 && elapsedAgain > HOURS*24)//172800
			{
				Debug.LogWarning("it has been more than 48 ");
				PlayerPrefs.SetInt("PopUpShown", 0);
				PlayerPrefs.SetInt("StartTimeSet",0);

				// Once all 26 days have been claimed, the count restarts at 0 and the bonus grows
				// by 2 up to a cap of 5: 0, 2, 4, then 5.
				if(PlayerPrefs.GetInt("rewardsCount") >= 26)
				{
					rewards22DayCount = Mathf.Clamp( rewards22DayCount + 2, 0, 5);
					PlayerPrefs.SetInt("rewards22DayCount", rewards22DayCount);
					PlayerPrefs.SetInt("1stplay",0);
					PlayerPrefs.SetInt("rewardsCount", 0);
				}

				popUp();
			}
			else if(elapsed >= HOURS*24 && elapsed <= HOURS*48 || elapsed > HOURS * 48 && elapsedAgain <= HOURS * 24)//86400, 172800
			{
				PlayerPrefs.SetInt("PopUpShown", 0);
				PlayerPrefs.SetInt("StartTimeSet",0);

				Debug.LogWarning(" HOURS less then 24 " + HOURS*48);

				if(PlayerPrefs.GetInt("rewardsCount") >= 26)
				{
					rewards22DayCount = Mathf.Clamp( rewards22DayCount + 2, 0, 5);
					PlayerPrefs.SetInt("rewards22DayCount", rewards22DayCount);
					PlayerPrefs.SetInt("1stplay",0);
					PlayerPrefs.SetInt("rewardsCount", 0);
				}

				popUp();
			}
		}
		else
		{
			PlayerPrefs.SetInt("PopUpShown", 1);
		}
	}

	public void makeDailyReward(string day, int quantity, string prodName,string imageName)
	{
		// Each reward is stored as a DailyReward component on this object, and Dictionary.Add
		// throws if a day name repeats.
		DailyReward tmpReward = gameObject.AddComponent<DailyReward>();

		tmpReward.dayName = day; 
		tmpReward.productName = prodName;
		tmpReward.quantity = quantity;
		tmpReward.smallIcon = imageName;

		DailyRewardList.Add(day,tmpReward);
	}




	public void popUp()
	{
		Debug.Log (" ShowPopUp ");


		// The count is advanced and saved before use, so a stored 25 shows Day26 first, then Day1
		// to Day3 through the wrap in dailyReward.
		rewardsCount = PlayerPrefs.GetInt("rewardsCount");
		rewardsCount ++;
		PlayerPrefs.SetInt("rewardsCount", rewardsCount);
		Debug.Log ("rewardsCount " + rewardsCount);


		popupClone = (GameObject)Instantiate(Resources.Load("RewardsPopUp"));


		popupClone.SendMessage("Day1",  dailyReward(rewardsCount).smallIcon);
		popupClone.SendMessage("Day2",  dailyReward(rewardsCount + 1).smallIcon);
		popupClone.SendMessage("Day3",  dailyReward(rewardsCount + 2).smallIcon);
		popupClone.SendMessage("Day4",  dailyReward(rewardsCount + 3).smallIcon);

		popupClone.SendMessage("counterDay1",  dailyReward(rewardsCount).quantity);
		popupClone.SendMessage("counterDay2",  dailyReward(rewardsCount + 1).quantity);
		popupClone.SendMessage("counterDay3",  dailyReward(rewardsCount + 2).quantity);
		popupClone.SendMessage("counterDay4",  dailyReward(rewardsCount + 3).quantity);

		// Only the first shown reward is granted: its quantity is added to the PlayerPrefs count
		// kept under its product name.
		int tmpPrizeCounter = PlayerPrefs.GetInt(dailyReward(rewardsCount).productName);
		int tmpTotPrize = tmpPrizeCounter + dailyReward(rewardsCount).quantity;
		PlayerPrefs.SetInt(dailyReward(rewardsCount).productName,tmpTotPrize);
		
	}


	// The days go round the 26-day list: after Day26 comes Day1
	DailyReward dailyReward(int day)
	{
		// Day 28 gives (27 % 26) + 1 = 2, so Day2 is returned; a day of 0 or less forms a key the
		// table lacks.
		return DailyRewardList["Day" + ((day - 1) % 26 + 1)];
	}


	public static Int32 GetCurrentTimestamp() {
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Seconds since the Unix epoch in UTC, cut to a 32-bit integer.
		return (Int32)(DateTime.UtcNow - epoch).TotalSeconds;
	}
}
