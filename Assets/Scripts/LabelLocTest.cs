/*
 * Every frame, tints each UILabel green if it has a LocalizeLabel and red if it does not.
 */
using UnityEngine;

public class LabelLocTest : MonoBehaviour 
{
	void Update () 
	{	
		UILabel[] labels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
		
		foreach( UILabel label in labels )
		{
			if( label.GetComponent<LocalizeLabel>() == null )
			{
				 label.color = Color.red;
			}
			else
			{
				 label.color = Color.green;
			}
		}
	}
}
