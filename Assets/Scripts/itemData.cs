/*
 * Serializable shop item with costs, texts, buy mode and per-step upgrade data. status, subStatus
 * and complete are hidden from the inspector and filled at runtime from saved values.
 */
using UnityEngine;

[System.Serializable]
public class itemData : Data
{
	public enum BuyMode
	{
		UPGRADABLE,
		CONSUMABLE
	}
	
	public string name;
	public int[] cost;
	public int[] coins;
	public string itemHeadline;
	public string itemDescription;
	public int subStatusCount;
	[HideInInspector]
	public int subStatus;
	public int maxStatusCount;
	[HideInInspector]
	public bool complete;
	
	public BuyMode itemBuyMode;
	[HideInInspector]
	public SaveInt status = new SaveInt();
	public UpgradeStatus[] upgradeStatus;
	public GameObject prefabObject;
	public Texture2D itemBG;
	
	[System.Serializable]
	public class UpgradeStatus
	{
		public Texture2D tex;
		public Texture2D alpha;
		public ResourceManager.ResourceCost[] resourceCosts;
		public string itemHeadline;
		public string itemDescription;		
	}
}
