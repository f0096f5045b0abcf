using UnityEngine;

public class StarBar : MonoBehaviour {
	public GameObject[] stars;
	public bool onlyShowLastStar = false;
	
	public void Awake () {
		ShowStars(0);
	}

    public void SetIntPercent(string val)
    {
        // -1 means no bar
        int val1 = int.Parse(val);
        float val2 = val1;
        SetPercent(val2 / 10);
    }

    /// <summary>
    /// //updated to handle if stars don't exist
    /// </summary>
	public void ShowStars(int count) {
        if (count < 0)
        {
            count = 0;
        }

        if (count > stars.Length)
        {
            count = stars.Length;
        }

		count--;
		int i = 0;
		foreach (GameObject star in stars) {
			if(!onlyShowLastStar) {
				star.SetActiveRecursively(i <= count ? true : false);
			}
			else {
				star.SetActiveRecursively(i == count ? true : false);
			}
            i++;
		}
    }
	
	/// <summary>
	/// percent is between 0 and 1!
	/// </summary>
	public void SetPercent(float percent){
		if(percent > 1.0f){
			percent = 1.0f;
		}
		else if(percent < 0.0f){
			percent = 0.0f;
		}
		
		float starSize = (float) stars.Length;
		
		float starCount = starSize * percent;
        int starCount1 = (int)Mathf.Round(starCount);
		
		if(starCount1 == 0 && percent > 0.001f) {
			starCount1 = 1;
		}
		
		int i = 0;
		foreach (GameObject star in stars) {
			if(!onlyShowLastStar) {
                star.SetActiveRecursively(i < starCount1 ? true : false);
			}
			else {
                star.SetActiveRecursively(i == starCount1 - 1 ? true : false);
			}
			i++;
        }
    }
}
