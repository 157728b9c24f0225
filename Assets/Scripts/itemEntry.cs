/*
 * Holds an inspector list of items. getItems overlays saved progress from the "sval" table and
 * does nothing if that table is missing. It copies each step's cost into eCost, then reads status
 * under name+"St" for upgradables or under the bare name for consumables.
 */
using UnityEngine;
using System.Collections;

public class itemEntry : MonoBehaviour {
	public itemData[] enterItems;
	public void getItems()
	{		
		Hashtable iStatus = gCodec.load("sval");
		if(iStatus != null)
		{
			foreach(itemData item in enterItems)
			{							
				foreach (itemData.UpgradeStatus upgradeStatus in item.upgradeStatus)
				{
					foreach (ResourceManager.ResourceCost rCost in upgradeStatus.resourceCosts)
					{
						rCost.eCost.eValue = rCost.cost;
					}					
				}				
							
				if(item.itemBuyMode == itemData.BuyMode.UPGRADABLE)
				{
					if(item.subStatusCount > 0)
					{
						if(iStatus.Contains(item.name+"StSub"))
						{
							item.subStatus = (int)iStatus[item.name+"StSub"];
						}
					}
					
					if(iStatus.Contains(item.name+"St"))
					{
						item.status.eValue = (int)iStatus[item.name+"St"];
						// Status equal to the step count means every step was bought, matching how
						// upgradeItem raises it past the last index.
						if(item.status.eValue == item.upgradeStatus.Length)
						{
							item.complete = true;
						}
						else
						{
							item.complete = false;
						}
					}
				}
				if(item.itemBuyMode == itemData.BuyMode.CONSUMABLE)
				{
					if(iStatus.Contains(item.name))
					{
						item.status.eValue = (int)iStatus[item.name];
					}
				}
			}
		}
	}
}
