/*
 * Runs a shop whose items come from the itemEntry of the current language. It looks items up by
 * name, moves a current-item index for the GUI, and buys or upgrades the current item against
 * ResourceManager balances. A purchase runs through tryUpgrade, then an optional confirmation
 * dialog whose answer reaches checkBuyResult, then upgradeItem. upgradeItem spends consumable
 * resources, raises the item's status, stores it in the gCodec "sval" table and announces it
 * through itemBoughtEvent and Messenger. The GUI is driven by SendMessage and BroadcastMessage on
 * shopGUI. The IAP region keeps an "iap" flag in the same table and runs a timeout that reports
 * failure after 30 seconds.
 */
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ShopManager : Singleton<ShopManager>
{
	#region events
	/// <summary>
	/// Raised by tryUpgrade as soon as one cost exceeds its resource balance.
	/// </summary>
	public static System.Action CantBuyItemBecauseOfResourcesEvent;	
	#endregion	
	
	#region inspectorVars
	public GameObject shopButton;
	public GameObject shopGUI;
	public GameObject upgradeButton;
	/// <summary>
	/// Indexed first by the language id from langManager, then by the data source index.
	/// </summary>
	public DataSource[] dataSource;
	public GameObject[] dataSourceButtons;
	public bool askBeforBuy;
	#endregion
	#region non inspector properties
	public itemData[] iEntry;	
	#endregion
	#region members
	/// <summary>
	/// Index into iEntry, set by navigation and by getIndexByName, and read by tryUpgrade and
	/// upgradeItem.
	/// </summary>
	private int currentItem;	
	/// <summary>
	/// Step index picked by tryUpgrade or by navigation. upgradeItem reads it, so it must be set
	/// before a purchase completes.
	/// </summary>
	private int upgradeStatus;
	private int cost;
	/// <summary>
	/// Name lookup built in Init from the first data source of the current language.
	/// </summary>
	private Dictionary<string, itemData> shopItems = new Dictionary<string, itemData>();
	/// <summary>
	/// Set in Init. prevItem and nextItem return at once while it is false.
	/// </summary>
	private bool scrollActive;
	#endregion
	
	/// <summary>
	/// Passes the item, its index in iEntry and the step index after the purchase.
	/// </summary>
	public static event System.Action<itemData, int, int> itemBoughtEvent;
	
	public void OnEnable()
	{
	}
	
	public void OnDisable()
	{
	}

	private void Awake()
	{
		Init();
	}
	
	public override void Init ()
	{
		if(initialized)
		{
			return;
		}
		
		DiagnosticManager.AwakeBegin (this);
		scrollActive = true;
		
		int languageId = langManager.getLangID();
		
		// getItems runs before enterItems is read, so saved status and completion are already
		// applied.
		itemEntry initEntry = dataSource[languageId].dataSourceObject[0].GetComponent<itemEntry>();
		initEntry.getItems();
		iEntry = initEntry.enterItems;
		
		foreach(itemData item in iEntry)
		{
			shopItems.AddOrUpdate(item.name, item);
		}		
		
		if(shopGUI == null)
		{
			shopGUI = ObjectManager.getGameObject("shopGUI");
		}
		
		currentItem = 0;
		
		// The shop button blinks only when checkForNewItems finds an affordable upgrade.
		if(checkForNewItems())
		{
			if(shopButton)
			shopButton.GetButton().addBlink();
		}
		
		setText();
		
		initialized = true;
		DiagnosticManager.AwakeEnd(this);
	}
	
	/// <summary>
	/// Clears the guard so Init reloads the items and their saved status.
	/// </summary>
	public void resetObject()
	{
		initialized = false;
		Init();
	}
	
	public itemData getShopItem(string itemName)
	{
		if(shopItems.ContainsKey(itemName))
		{
			return shopItems[itemName];
		}
		else
		{
			return null;
		}
		
	}
	
	public int getShopItemStatus(string itemName)
	{
		if(shopItems.ContainsKey(itemName))
		{
			return shopItems[itemName].status.eValue;
		}
		else
		{
			// Returns -1 for an unknown name.
			return -1;
		}		
	}
	
	public void subShopItemStatus(string itemName)
	{
		if(shopItems.ContainsKey(itemName))
		{
			itemData item = shopItems[itemName];
			Hashtable savedTable = gCodec.load("sval");
			
			if(savedTable != null)
			{
				// Reads the consumable count stored under the bare item name. Example: a saved 2
				// becomes 1, and a saved 0 stays 0.
				int value = 0;
				
				if(savedTable.Contains(item.name)) 
				{
					value = (int)savedTable[item.name];
				}
				
				if(value > 0)
				{
					value--;
				}
				
				item.status.eValue = value;
				gCodec.createNewTable();
				gCodec.addValue(item.name, value);
				gCodec.save("sval");			
			}
		}
	}
	
	public void setDataSource(forwardFuncDef data)
	{
		setDataSource(data.paramInt[0]);
	}
	
	public void setDataSource(int index)
	{
		// Takes enterItems as they stand, without calling getItems, then resets to the first item
		// and refreshes the view.
		iEntry = dataSource[langManager.getLangID()].dataSourceObject[index].GetComponent<itemEntry>().enterItems;
		currentItem = 0;
		updateView();
	}

	public void setText()
	{
	}


	
	public void showItemDescription(object obj)
	{
		DebugManager.cBug(this, "showItemDescription(object obj)");
		itemData item = obj as itemData;
		currentItem = getIndexByName(item.name);
		
		// Consumables always show step 0, and upgradables show their status step. Example: 3 steps
		// and status 3 are clamped to step 2.
		int stepIndex = 0;
		if(item.itemBuyMode == itemData.BuyMode.CONSUMABLE)
		{
			stepIndex = 0;
		}
		
		if(item.itemBuyMode == itemData.BuyMode.UPGRADABLE)
		{
			stepIndex = item.status.eValue;
		}
		
		stepIndex = Mathf.Clamp(stepIndex, 0, item.upgradeStatus.Length-1);
		
		string description = string.Empty;
		if(item.upgradeStatus[stepIndex].itemDescription.notNullOrEmpty())
		{
			description = item.upgradeStatus[stepIndex].itemDescription;
		}
		else	
		{
			description = item.itemDescription;		
		}
		
		string headline = string.Empty;
		if(item.upgradeStatus[stepIndex].itemHeadline.notNullOrEmpty())
		{
			headline = item.upgradeStatus[stepIndex].itemHeadline;
		}
		else	
		{
			headline = item.itemHeadline;		
		}		
		
		dBoxManager.instance.overrideDefaultTextCategory("shop");
		// "activateNavigation" is passed as the dialog's callback on this object, while navigation
		// stays off until the dialog is closed.
		dBoxManager.instance.createDialogBox("shopBox" , gameObject, "activateNavigation", headline, description, item.upgradeStatus[stepIndex].tex);
		deActivateNavigation();
	}
	
	public void tryUpgrade(object obj)
	{
		itemData item = obj as itemData;
		currentItem = getIndexByName(item.name);
		Debug.Log("currentItem: " + currentItem);
		tryUpgrade();
	}
	
	public void tryUpgrade()
	{		
		// Completed upgradables, and consumables at maxStatusCount, buy nothing.
		if(iEntry[currentItem].complete)
		{
			return;
		}
		
		if(iEntry[currentItem].itemBuyMode == itemData.BuyMode.CONSUMABLE && iEntry[currentItem].status.eValue >= iEntry[currentItem].maxStatusCount)
		{
			return;
		}		
		
		Debug.Log("not Max");
		// Example: status 4 with 3 steps is capped at step 2, so the last step's costs apply.
		upgradeStatus = Mathf.Min(iEntry[currentItem].status.eValue,iEntry[currentItem].upgradeStatus.Length -1);
		ResourceManager.ResourceCost[] resourceCosts =  iEntry[currentItem].upgradeStatus[upgradeStatus].resourceCosts;
		
		foreach(ResourceManager.ResourceCost rCost in resourceCosts)
		{
			DebugManager.cBug(this, "rCost.cost: " + rCost.cost); 
			DebugManager.cBug(this, "rCost.eCost.eValue: " + rCost.eCost.eValue); 
			// One shortfall aborts the whole purchase; nothing is spent here.
			if(Singleton<ResourceManager>.instance.getResourceValue(rCost.resourceId) < rCost.cost)
			{
				if(CantBuyItemBecauseOfResourcesEvent != null)
				{
					CantBuyItemBecauseOfResourcesEvent();
				}
				return;
			}
		}

		if(askBeforBuy)
		{
			deActivateNavigation();
			// checkBuyResult receives the dialog answer and turns navigation back on.
			dBoxManager.instance.createDialogBox("askBox", gameObject, "checkBuyResult", "askBoxAtention", "askBeforBuy");			
		}
		else
		{
			upgradeItem();
		}
		return;
	}
	
	private void checkBuyResult(string result)
	{
		DebugManager.cBug(this, "checkBuyResult(string " + result + ")"); 
		activateNavigation();
		if(result == "accept")
		{
			upgradeItem();
		}
		
	}
	
	private void upgradeItem()
	{
		// Loaded before any change. Only the consumable branch reads it.
		Hashtable iStatus = gCodec.load("sval");
		int statusSteps = iEntry[currentItem].upgradeStatus.Length;
		if(upgradeStatus  < statusSteps)
		{
			ResourceManager.ResourceCost[] resourceCosts =  iEntry[currentItem].upgradeStatus[upgradeStatus].resourceCosts;
			foreach(ResourceManager.ResourceCost rCost in resourceCosts)
			{
				// Non-consumable resources must still meet the cost in tryUpgrade but are not
				// subtracted.
				if(Singleton<ResourceManager>.instance.getResource(rCost.resourceId).consumeAble)
				{
					Singleton<ResourceManager>.instance.subResourceValue(rCost.resourceId, rCost.cost);
				}
			}

			Singleton<ResourceManager>.instance.saveResources();
			
			if(iEntry[currentItem].itemBuyMode == itemData.BuyMode.UPGRADABLE)
			{
				// Both branches raise the step. Example with 3 steps: status 1 gives 2; status 2
				// gives 3 and marks the item complete.
				if(iEntry[currentItem].status.eValue < (statusSteps-1))
				{
					upgradeStatus ++;
				}
				else
				{
					upgradeStatus ++;
					iEntry[currentItem].complete = true;
				}
				
				iEntry[currentItem].status.eValue = upgradeStatus;
				gCodec.createNewTable();
				// Saved under name+"St", the key getItems reads back.
				gCodec.addValue(iEntry[currentItem].name+"St",upgradeStatus);
				gCodec.save("sval");
			}
			else if(iEntry[currentItem].itemBuyMode == itemData.BuyMode.CONSUMABLE)
			{
				int value = 0;
				if(iStatus != null && iStatus.Contains(iEntry[currentItem].name))
				{
					value = (int)iStatus[iEntry[currentItem].name];
				}
				
				value ++;
				iEntry[currentItem].status.eValue = value;
				gCodec.createNewTable();
				// Consumables are counted under the bare item name, the key that subShopItemStatus
				// and getItems use.
				gCodec.addValue(iEntry[currentItem].name, value);
				gCodec.save("sval");
			}
			
			EventTracker.LogEvent("ShopItemUpgrade_" + iEntry[currentItem].name);
			
			updateView();		
			
			if(itemBoughtEvent != null)
			{
				// For consumables upgradeStatus is the unchanged step index from tryUpgrade.
				itemBoughtEvent(iEntry[currentItem], currentItem, upgradeStatus);
			}
			Messenger.Broadcast<object, int, int>(EventName.ShopManager.ItemBought, iEntry[currentItem], currentItem, upgradeStatus);
		}	
	}
	private bool checkForNewItems()
	{
		for(int a=0; a<iEntry.Length; a++)
		{
			itemData item = iEntry[a];
			if(item.itemBuyMode == itemData.BuyMode.UPGRADABLE)
			{
				if(!item.complete)
				{
					// Complete items are skipped, so status still indexes a real step. An empty
					// cost list leaves resourcesAvailable false, so such an item never counts.
					ResourceManager.ResourceCost[] resourceCosts =  item.upgradeStatus[item.status.eValue].resourceCosts;	
					bool resourcesAvailable = false;
					foreach(ResourceManager.ResourceCost rCost in resourceCosts)
					{
						int availableRessource = Singleton<ResourceManager>.instance.getResourceValue(rCost.resourceId);
						int costRessource = rCost.cost;
						if(availableRessource >= costRessource)
						{
							resourcesAvailable = true;
						}
						else
						{
							resourcesAvailable = false;
							break;
						}
					}
					
					if(resourcesAvailable)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	

	public void prevItem()
	{
		if(!scrollActive)
		{
			return;
		}
		
		currentItem --;
		if(currentItem < 0)
		{
			// Wraps from the first item to the last, and nextItem wraps the other way.
			currentItem = iEntry.Length-1;
		}
		
		if(iEntry[currentItem].upgradeStatus.Length > 0)
		{
			upgradeStatus = Mathf.Min(iEntry[currentItem].status.eValue, iEntry[currentItem].upgradeStatus.Length -1);
			// The cost array is indexed by the same step as upgradeStatus.
			cost = iEntry[currentItem].cost[upgradeStatus];
		}
		
		shopGUI.SendMessage("scrollUp");
		shopGUI.SendMessage("setActiveDot", currentItem);
	}
	
	public void nextItem()
	{
		if(!scrollActive)
		{
			return;
		}
		
		currentItem ++;
		if(currentItem >= iEntry.Length)
		{
			currentItem = 0;
		}
		
		if(iEntry[currentItem].upgradeStatus.Length > 0)
		{			
			upgradeStatus = Mathf.Min(iEntry[currentItem].status.eValue, iEntry[currentItem].upgradeStatus.Length -1);
			cost = iEntry[currentItem].cost[upgradeStatus];
		}
		
		shopGUI.SendMessage("scrollDown");
		shopGUI.SendMessage("setActiveDot", currentItem);
	}
	
	private int getIndexByName(string name)
	{
		int index = 0;
		foreach(itemData item in iEntry)
		{
			if(item.name == name)
			{
				return index;
			}
			index ++;
		}	
		Debug.LogError("No item index for name '" + name + "' found!");
		// An unknown name logs an error and returns 0, so the first item becomes current.
		return 0;
	}
	
	private void updateView()
	{
		shopGUI.BroadcastMessage("updateView");
	}
	
	private IEnumerator updateViewDelayed()
	{
		// Refreshes the view after a short 0.01 second wait instead of at once.
		yield return new WaitForSeconds(0.01f);
		shopGUI.BroadcastMessage("updateView");
	}
	
	private void showAndUpdateShopGUI()
	{
		shopGUI.SetActive(true);
		shopGUI.BroadcastMessage("MasterActivate", SendMessageOptions.DontRequireReceiver);
		shopGUI.BroadcastMessage("ActivateSlider", SendMessageOptions.DontRequireReceiver);
		updateView();
	}
	
	public void activateNavigation()
	{
		shopGUI.BroadcastMessage("MasterActivate", SendMessageOptions.DontRequireReceiver);
		shopGUI.BroadcastMessage("ActivateSlider", SendMessageOptions.DontRequireReceiver);
	}

	public void deActivateNavigation()
	{
		shopGUI.BroadcastMessage("MasterDeactivate", SendMessageOptions.DontRequireReceiver);
		shopGUI.BroadcastMessage("DeactivateSlider", SendMessageOptions.DontRequireReceiver);
	}
	
	
	private void showGUI()
	{
		shopGUI.SetActive(true);
	}
	
	private void hideGUI()
	{
		shopGUI.SetActive(false);
	}
	
	[System.Serializable]
	public class DataSource
	{
		public GameObject[] dataSourceObject;
	}
	
	#region IAP	
	private void saveIapEntry()
	{
		// The flag is written only when the table exists and has no "iap" entry yet.
		Hashtable iStatus = gCodec.load("sval");
		if(iStatus != null)
		{
			if(!iStatus.Contains("iap"))
			{
				gCodec.createNewTable();
				gCodec.addValue("iap", 1);
				gCodec.save("sval");
			}
		}	
	}
	
	public bool isIapDone()
	{
		Hashtable iStatus = gCodec.load("sval");
		if(iStatus != null)
		{
			if(iStatus.Contains("iap"))
			{
				if((int)iStatus["iap"] == 1)
				{
					return true;
				}
			}			
		}
		return false;
	}
	
	private IEnumerator serverTimeout()
	{
		// Shows a notification after 15 seconds and calls purchaseFailed after 30 seconds in
		// total.
		yield return new WaitForSeconds(15);
		NotificationManager.showNotification("inetIcon", "oneMoment", 3.5f);	
		yield return new WaitForSeconds(15);
		purchaseFailed("Server Timeout!");
	}
	
	public void buyInAppProduct(string productId)
	{
		cGlobals.showActivityView();
	}
	
	public void purchaseSucceeded(string productId)
	{
		saveIapEntry();	
		// StopCoroutine with a name stops only a coroutine started through StartCoroutine with
		// that same name.
		StopCoroutine("serverTimeout");
	}
	
	public void purchaseCancelled()
	{
		Debug.Log("purchaseCancelled");
		shopGUI.BroadcastMessage("MasterActivate");
		shopGUI.BroadcastMessage("ActivateSlider");
		cGlobals.hideActivityView();
		StopCoroutine("serverTimeout");
	}

	public void purchaseFailed(string error)
	{
		Debug.Log("purchaseFailed");
		shopGUI.BroadcastMessage("MasterActivate");
		shopGUI.BroadcastMessage("ActivateSlider");
		// Unlike purchaseCancelled, a failure also hides the shop GUI.
		hideGUI();
		cGlobals.hideActivityView();
		StopCoroutine("serverTimeout");
	}
	#endregion
	
}
