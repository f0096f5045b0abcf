using UnityEngine;

public class spinPrize : MonoBehaviour {
    // Use this for initialization
  public void OnEnable() {
    GetComponent<RandomSound>().PlayRandom();
	}
	
	// Update is called once per frame
  public void Update() {
         gameObject.transform.Rotate(0, 0, 31.5f * Time.deltaTime);
  }
}
