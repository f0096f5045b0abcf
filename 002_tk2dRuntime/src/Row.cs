/*
 * Each column object that carries a GoalItem gets consecutive numbers, rowNum+1 to rowNum+3, and
 * columns without one are skipped. The numbers are only stored by GoalItem, since each cell picks
 * its goal from the shared counter.
 */
using UnityEngine;

//Little class used by the GoalMaker - it set s the GoalsItems that are in the row
//This is just in case we want to change the structure of the goals menu and have rows
//with a different amount of goals
public class Row : MonoBehaviour {
	
	private	int	rowNumber;
	
	public	GameObject	Column1;
	public	GameObject	Column2;
	public	GameObject	Column3;

	public	void	setRow(int rowNum)
	{
		rowNumber = rowNum;
		var	child1 = Column1.GetComponent<GoalItem>();
		var	child2 = Column2.GetComponent<GoalItem>();
		var	child3 = Column3.GetComponent<GoalItem>();
		
        if (child1 != null)
        {
          child1.setColumn(rowNum + 1);   
        }
		
        if (child2 != null)
        {
          child2.setColumn(rowNum + 2);   
        }
		
        if (child3 != null)
        {
          child3.setColumn(rowNum + 3);   
        }
	}
}
