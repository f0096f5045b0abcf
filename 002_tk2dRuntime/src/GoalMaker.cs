/*
 * Rows are stacked one per goal key under this object, and each gets its index. OnDestroy resets
 * the shared goal counter so the GoalItems of the next goals menu claim keys from the start.
 */
using UnityEngine;

//This class is for the GoalsMenu (usually used) to dynamically create a row using a GoalItem each item will have a GoalMessage
//attatched to it
public class GoalMaker : MonoBehaviour {

	public GameObject row;
	private GameObject rowClone;
	
	// Use this for initialization
	public void Start () {
		
		//find our global object
		GameObject global = GameObject.FindGameObjectWithTag("GlobalObject");
		
		if(global)
		{
		//get the object structure 
		GlobalObject globalComponent = global.GetComponent<GlobalObject>();
		
		for(int i = 0; i < globalComponent.goalsKeys.Count; i++){
			rowClone = (GameObject)Instantiate(row);
			// Each row is offset from the prefab's own position, so row i sits 220 × i lower; row
			// 2, for example, is 440 below.
			rowClone.transform.position = new Vector3(rowClone.transform.position.x,rowClone.transform.position.y+(-220 * i),rowClone.transform.position.z);
			rowClone.transform.parent = this.gameObject.transform;
			rowClone.GetComponent<Row>().setRow(i);
			}
		}
	}
	
	public void OnDestroy(){
		GlobalObject.goalsKeyCount = 0;
	}
}
