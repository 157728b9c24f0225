/*
 * Shows the badge background and its label with the given count, and hides both when the count is
 * zero.
 */
using UnityEngine;

public class IosCount : MonoBehaviour 
{
	public GameObject countBg;
	public GameObject countLabel;

	public void Set(int count)
	{
		if(count == 0)
		{
			countBg.SetActive(false);
			countLabel.SetActive(false);
			return;
		}
		
		countBg.SetActive(true);
		countLabel.SetActive(true);
		
		countLabel.GetComponent<UILabel>().text=count.ToString();
	}
}
