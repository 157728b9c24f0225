/*
 * When item 0 is bought at upgrade status 3, disables shop navigation and opens an induction
 * dialog. The dialog's boxOk callback turns navigation back on.
 */
using UnityEngine;

public class InductionInfoBox : MonoBehaviour 
{
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void itemBought(itemData iData, int currentItem, int upgradeStatus)
	{
		DebugManager.cBug(this, "itemBought: " + currentItem + " " + upgradeStatus);
	
		if(currentItem == 0)
		{
			if(upgradeStatus == 3)
			{
				Singleton<ShopManager>.instance.deActivateNavigation();
				
				Singleton<dBoxManager>.instance.createDialogBox("inductionBox", gameObject, "boxOk", "inductionHeadline", "inductionBought");	
			}
		}		
	}
	
	void boxOk( string result )
	{
		Singleton<ShopManager>.instance.activateNavigation();
	}
}
