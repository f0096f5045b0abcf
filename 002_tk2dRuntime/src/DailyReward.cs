/*
 * Plain holder of one reward entry, with a day label, product name, quantity and icon name, all
 * filled by the constructor.
 */
using UnityEngine;


public class DailyReward : MonoBehaviour {
	
	public string dayName;
	public string productName;
	public int    quantity;
	public string smallIcon;
	
	
	public DailyReward(string l_dayName, string l_productName, int l_quantity, string l_smallIcon){
		dayName = l_dayName;
		productName = l_productName;
		quantity = l_quantity;
		smallIcon = l_smallIcon;
	}
	
}
