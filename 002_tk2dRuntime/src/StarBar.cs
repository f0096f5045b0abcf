/*
 * Shows a row of star objects for a count or a fraction, activating the first stars or, with
 * onlyShowLastStar, only the one at the edge. Awake hides all of them.
 */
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
        int tenths = int.Parse(val);
        // The string is a count of tenths: "7" becomes 0.7, and "-1" is clamped to 0 by
        // SetPercent, which hides every star. Non-numeric text makes int.Parse throw.
        SetPercent(tenths / 10f);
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

		// After clamping to 0..stars.Length, count becomes the last index to show; a count of 0
		// becomes -1, which matches no star.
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
		
        // With 5 stars, 0.45 gives 2.25, which rounds to 2. Mathf.Round sends halves to the even
        // number, so 0.5 gives 2, not 3.
        int starCount = (int)Mathf.Round(starSize * percent);
		
		// Any percent above 0.001 shows at least one star: 0.05 of 5 rounds to 0 and is raised to
		// 1.
		if(starCount == 0 && percent > 0.001f) {
			starCount = 1;
		}
		
		int i = 0;
		foreach (GameObject star in stars) {
			if(!onlyShowLastStar) {
                star.SetActiveRecursively(i < starCount ? true : false);
			}
			else {
                star.SetActiveRecursively(i == starCount - 1 ? true : false);
			}
			i++;
        }
    }
}
