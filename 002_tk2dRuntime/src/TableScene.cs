using UnityEngine;

public class TableScene : MonoBehaviour
{
	public GameObject fadeOverlay;
	public ScrollPanel scrollPanel;
	public Transform dropPoint;
	
	[HideInInspector]
	public bool wasScrolling;
	
	string activeBite;
	string nextLevel;
	bool isLevelStatsUp;
	bool pressAtRest;
	GameObject bitesParent;
	GameSaveData gameSaveData;
	GlobalObject global;
	
	// Use this for initialization
	void Start ()
	{
		activeBite = PlayerPrefs.GetString("ActiveBiteName");
		
		if(activeBite == string.Empty)
		{
			activeBite = "CDB-Original";
		}
		
		bitesParent = GameObject.FindGameObjectWithTag("BitesParent");
		global = GameObject.FindGameObjectWithTag("GlobalObject").GetComponent<GlobalObject>();
		
		// Put the saved table back, or the default one
		gameSaveData = GetComponent<GameSaveData>();
		gameSaveData.LoadData();
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool isFixed = scrollPanel.IsPanelFixed();
		
		// The bite selector came to rest: the bite in the centre becomes the active one
		if(wasScrolling && isFixed)
		{
			foreach (GameObject item in GameObject.FindGameObjectsWithTag("ScrollItemButton"))
			{
				item.SendMessage("checkCentered", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		wasScrolling = !isFixed;
		
		// A tap on the table drops one bite of the active type: a press and its release
		// during which the selector stayed at rest (a swipe of the selector drops nothing)
		if(Input.GetMouseButtonDown(0))
		{
			pressAtRest = true;
		}
		
		if(wasScrolling)
		{
			pressAtRest = false;
		}
		
		if(Input.GetMouseButtonUp(0) && pressAtRest && !isLevelStatsUp)
		{
			DropBite();
		}
	}
	
	void DropBite()
	{
		int count = PlayerPrefs.GetInt(activeBite);
		
		if(count > 0)
		{
			count--;
			PlayerPrefs.SetInt(activeBite, count);
			
			float pointerX = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition).origin.x;
			Vector3 dropPosition = new Vector3(pointerX, dropPoint.position.y, dropPoint.position.z);
			
			GameObject bite = Instantiate(Resources.Load(activeBite), dropPosition, Quaternion.identity) as GameObject;
			bite.transform.parent = bitesParent.transform;
			// Named after its prefab so that GameSaveData can load it again
			bite.name = activeBite;
			
			RefreshCounts();
		}
	}
	
	void RefreshCounts()
	{
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("ScrollItemButton"))
		{
			item.SendMessage("setCount", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Level rule: level N is complete when GlobalScore reaches 100 * N points
	int LevelGoal(int level)
	{
		return 100 * level;
	}
	
	public void setBiteType(string biteName)
	{
		activeBite = biteName;
	}
	
	public void NewBiteEarned(int rate)
	{
		RefreshCounts();
	}
	
	public void updateScore(int points)
	{
		int score = PlayerPrefs.GetInt("GlobalScore") + points;
		PlayerPrefs.SetInt("GlobalScore", score);
		
		int level = PlayerPrefs.GetInt("CurrentLevel", 1);
		
		if(score >= LevelGoal(level))
		{
			PlayerPrefs.SetInt("CurrentLevel", level + 1);
			global.nextLevelCommingSoon = true;
			isLevelStatsUp = true;
			
			GameObject levelStats = Instantiate(Resources.Load("LevelStats")) as GameObject;
			levelStats.SendMessage("Level", level.ToString());
			levelStats.SendMessage("Score", score.ToString());
		}
	}
	
	public void LevelStatsClose()
	{
		isLevelStatsUp = false;
	}
	
	public void ShowStore()
	{
		nextLevel = "StoreMenu";
		PlayerPrefs.SetString("LastScene", Application.loadedLevelName);
		fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
	}
	
	public void ShowPrizes()
	{
		nextLevel = "PrizesMenu";
		PlayerPrefs.SetString("LastScene", Application.loadedLevelName);
		fadeOverlay.SendMessage("PlayAnim","FadeOutBlackOverlay");
	}
	
	public void FadeComplete()
	{
		Application.LoadLevel(nextLevel);
	}
	
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			gameSaveData.SaveData();
		}
	}
	
	public void OnDisable()
	{
		gameSaveData.SaveData();
	}
}
