/*
 * Saves and restores the position, rotation and name of every object tagged Bites, Prizes or
 * ActionItem. SaveData gathers those objects into myArray, turns the array into XML through
 * GameStateXML and writes it to a file under Application.persistentDataPath. LoadData reads that
 * file back, destroys the tagged objects now in the scene and recreates each saved entry from
 * Resources under the BitesParent object. With no file, it spawns a default prefab instead. Awake
 * creates the containers that ManageData fills.
 */
using UnityEngine;
using System;

/// <summary>
/// Root object handed to the XML serializer; its nested struct holds the flat list of saved items.
/// </summary>
[Serializable]
public class TableItemArray {
	[SerializeField]
	public Data manage;

	[Serializable]
	public struct Data {
		[SerializeField]	public TableItemData[] allTableItems;
	}

}

/// <summary>
/// One saved object: world position, local Euler rotation and the name later passed to
/// Resources.Load; XmlType gives the struct the XML type name ItemData.
/// </summary>
[Serializable]
public class TableItemData{
	
	[SerializeField]
	public Data manage;
	
	[Serializable]
	[System.Xml.Serialization.XmlType("ItemData")]
	public struct Data {
		[SerializeField]	public float locationX;
		[SerializeField]	public float locationY;
		[SerializeField]	public float locationZ;
		[SerializeField]	public float rotationX;
		[SerializeField]	public float rotationY;
		[SerializeField]	public float rotationZ;
		[SerializeField]	public string prefabName;
	}
}

public class GameSaveData : MonoBehaviour {
	public TableItemData 		myData;
	public TableItemArray		myArray;

	
	private string						_data;
	/// <summary>
	/// Relative to Application.persistentDataPath, which GameStateXML prepends.
	/// </summary>
	public string filePath = "TableSaveData.xml";	
	
	void Awake() {
		myArray = new TableItemArray();
		myData = new TableItemData();
	}
	

	
	public string Data {
		get { return _data; }
		set { _data = value; }
	}
	
	
	/// <summary>
	/// The list is rebuilt from the scene first, so the file holds the objects present at the
	/// moment of the call.
	/// </summary>
	public void SaveData()
	{
		ManageData();

		this._data = GameStateXML.SerializeObject(myArray, "TableItemArray");
		GameStateXML.CreateXML(filePath, _data);
	}
	
	public void ManageData(){
		GameObject[] 	myBites	= GameObject.FindGameObjectsWithTag("Bites");
		GameObject[] 	myPrizes 	= GameObject.FindGameObjectsWithTag("Prizes");
		GameObject[]	myTokens	= GameObject.FindGameObjectsWithTag("ActionItem");
		
		// Sized to the total of all three tags, e.g. 3 bites, 2 prizes and 1 token give 6 slots;
		// counter carries on across the three loops, so bites, then prizes, then tokens fill the
		// array in that order.
		myArray.manage.allTableItems 	= new TableItemData[myBites.Length + myPrizes.Length + myTokens.Length];
		
		int counter = 0;
		foreach(GameObject bite in myBites){
			TableItemData tempData = new TableItemData();
			tempData.manage.locationX 	= bite.transform.position.x;
			tempData.manage.locationY 	= bite.transform.position.y;
			tempData.manage.locationZ 	= bite.transform.position.z;
			tempData.manage.rotationX 	= bite.transform.localEulerAngles.x;
			tempData.manage.rotationY 	= bite.transform.localEulerAngles.y;
			tempData.manage.rotationZ 	= bite.transform.localEulerAngles.z;
			// The object's name doubles as the prefab name; ConvertData assigns it back to the
			// spawned object, so a reloaded item saves under the same name again.
			tempData.manage.prefabName 	= bite.name;
			myArray.manage.allTableItems[counter] =	tempData;
			counter++;
		}
		foreach(GameObject prize in myPrizes){
			TableItemData tempData = new TableItemData();
			tempData.manage.locationX 	= prize.transform.position.x;
			tempData.manage.locationY 	= prize.transform.position.y;
			tempData.manage.locationZ 	= prize.transform.position.z;
			tempData.manage.rotationX 	= prize.transform.localEulerAngles.x;
			tempData.manage.rotationY 	= prize.transform.localEulerAngles.y;
			tempData.manage.rotationZ 	= prize.transform.localEulerAngles.z;
			tempData.manage.prefabName 	= prize.name;
			myArray.manage.allTableItems[counter] =	tempData;
			counter++;
		}
		foreach(GameObject token in myTokens){
			TableItemData tempData = new TableItemData();
			tempData.manage.locationX 	= token.transform.position.x;
			tempData.manage.locationY 	= token.transform.position.y;
			tempData.manage.locationZ 	= token.transform.position.z;
			tempData.manage.rotationX 	= token.transform.localEulerAngles.x;
			tempData.manage.rotationY 	= token.transform.localEulerAngles.y;
			tempData.manage.rotationZ 	= token.transform.localEulerAngles.z;
			tempData.manage.prefabName 	= token.name;
			myArray.manage.allTableItems[counter] =	tempData;
			counter++;
		}
	}
	
	public void LoadData(){		
		string mydocs = Application.persistentDataPath;	
		if(System.IO.File.Exists(mydocs+"/"+filePath)){		
			this._data = GameStateXML.LoadXML(filePath);
			// Only non-empty file content is deserialized; an empty file leaves the scene as it
			// is.
			if (this._data.ToString() != String.Empty)
			{
				this.myArray = (TableItemArray)GameStateXML.DeserializeObject(this._data, "TableItemArray");
				ConvertData();
			}
		}else{
			defaultTable();
		}
		

	}
	
	/// <summary>
	/// Used when no save file exists: spawns the NewBitesArray resource at a fixed position as a
	/// child of the BitesParent object.
	/// </summary>
	public void defaultTable(){
		GameObject BitesParent 		= GameObject.FindGameObjectWithTag("BitesParent");		
		GameObject BitesArray			= Instantiate(Resources.Load("NewBitesArray"),new Vector3(140.375f,341.0f,-1000), Quaternion.identity) as GameObject;		
		BitesArray.transform.parent	= BitesParent.transform;
	}
	
	/// <summary>
	/// Old objects are passed to Destroy, which Unity defers to the end of the frame, so they still
	/// exist briefly while the saved ones are spawned.
	/// </summary>
	public void ConvertData(){
		GameObject[] 	myBites	= GameObject.FindGameObjectsWithTag("Bites");
		GameObject[] 	myPrizes 	= GameObject.FindGameObjectsWithTag("Prizes");
		GameObject[]	myTokens	= GameObject.FindGameObjectsWithTag("ActionItem");
		
		foreach(GameObject bite in myBites){
			Destroy(bite);
		}
		foreach(GameObject prize in myPrizes){
			Destroy(prize);
		}		
		foreach(GameObject token in myTokens){
			Destroy(token);
		}
		
		
		GameObject BitesParent 	= GameObject.FindGameObjectWithTag("BitesParent");
		
		foreach(TableItemData item in myArray.manage.allTableItems){
			float 	locX			= item.manage.locationX;
			float 	locY			= item.manage.locationY;
			float 	locZ			= item.manage.locationZ;
			float 	rotX			= item.manage.rotationX;
			float 	rotY			= item.manage.rotationY;
			float 	rotZ			= item.manage.rotationZ;
			string	prefabName		= item.manage.prefabName;
			
			// An entry with no name, or whose name matches no resource, is logged and skipped; the
			// rest continue.
			if(prefabName != null){
				UnityEngine.Object prefab = Resources.Load(prefabName);
				GameObject 	tableItem				= prefab != null ? Instantiate(prefab,new Vector3(locX,locY,locZ), Quaternion.identity) as GameObject : null;
				
				if(tableItem != null){
					// Rotation is set while the object has no parent; assigning transform.parent
					// afterwards keeps its world pose.
					tableItem.transform.localEulerAngles	= new Vector3(rotX,rotY,rotZ);
					tableItem.transform.parent				= BitesParent.transform;
					tableItem.name							= prefabName;
				}else{
					Debug.Log("Save Data File: Prefab: "+prefabName + " doesn't exist");
				}
			}else{
				Debug.Log("Bad Data pull from Save Data File");
			}
			
		}
	}
	
}
