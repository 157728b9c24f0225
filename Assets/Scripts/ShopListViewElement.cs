/*
 * Shows one shop entry from the itemData given to setHostObject: headline, texture, cost and
 * status, handled differently for upgradable and consumable items. updateView runs on Start and
 * again whenever a parent broadcasts it, so setHostObject must come first. Upgradable items show
 * the next upgrade's cost and a level indicator until complete; consumable items show a count
 * against maxStatusCount and deactivate the upgrade button at that limit.
 */
using UnityEngine;

public class ShopListViewElement : MonoBehaviour {
	
	public GameObject upgradeButton;
	public UILabel costLabel;
	public UILabel headline;
	public UILabel description;
	public UILabel statusIndicator;
	public UITexture texture;
	
	public int resourceIndex = 0;
	
	object hostObject;
	Material ownMaterial;
	
	// Use this for initialization
	void Start () {
		updateView();
	}
	
	public void setHostObject(object host){
		this.hostObject = host;
	}

	public void updateView(){
		
		itemData iData = hostObject as itemData;
		int stepIndex = 0;
		
		if( iData.itemBuyMode == itemData.BuyMode.UPGRADABLE){
			// Status is clamped to the step range; with three steps, status 5 shows step 2.
			stepIndex = Mathf.Clamp(iData.status.eValue, 0, iData.upgradeStatus.Length-1);
		}
		if(iData.itemBuyMode == itemData.BuyMode.CONSUMABLE){
			stepIndex = 0;
		}

		// A step-specific headline key wins over the item-level one.
		if(StringExtension.notNullOrEmpty(iData.upgradeStatus[stepIndex].itemHeadline)){
			headline.text = langManager.instance.getText("shop", iData.upgradeStatus[stepIndex].itemHeadline);
		}else{
			headline.text = langManager.instance.getText("shop", iData.itemHeadline);
		}
		
		// The material is copied once, so that changing the texture affects only this entry, not
		// other widgets sharing the material.
		if(ownMaterial == null){
			texture.material = ownMaterial = new Material(texture.material);
		}
		texture.material.mainTexture = iData.upgradeStatus[stepIndex].tex;

		if(iData.itemBuyMode == itemData.BuyMode.UPGRADABLE){
			if(!iData.complete ){
				// Cost is read from the step at the current status, for the resource at
				// resourceIndex.
				costLabel.text = hlpManager.nummeric.delimiter(iData.upgradeStatus[iData.status.eValue].resourceCosts[resourceIndex].cost.ToString());
			}else{
				costLabel.text = " ";
				upgradeButton.GetButton().Deactivate();
			}
		}
		
		if(iData.itemBuyMode == itemData.BuyMode.UPGRADABLE){
			// DontRequireReceiver lets this pass when no child handles createIndicator.
			gameObject.BroadcastMessage("createIndicator", iData.status.eValue,SendMessageOptions.DontRequireReceiver);
		}
		if(iData.itemBuyMode == itemData.BuyMode.CONSUMABLE){
			costLabel.text = hlpManager.nummeric.delimiter(iData.upgradeStatus[0].resourceCosts[resourceIndex].cost.ToString());

			if(iData.status.eValue >= iData.maxStatusCount ){
				costLabel.text = " ";
				upgradeButton.GetButton().Deactivate();
			}
			statusIndicator.text = iData.status.eValue.ToString() +  " / " +  iData.maxStatusCount;
		}
	}
}
