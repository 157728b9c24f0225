using UnityEngine;

public class LabelLocTest : MonoBehaviour 
{
	/// <summary>
	/// Debug aid: colours each label red without LocalizeLabel and green with it. It searches the
	/// whole scene every frame.
	/// </summary>
	void Update () 
	{	
		UILabel[] labels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
		
		foreach( UILabel l in labels )
		{
			if( l.GetComponent<LocalizeLabel>() == null )
			{
				 l.color = Color.red;
			}
			else
			{
				 l.color = Color.green;
			}
		}
	}
}
