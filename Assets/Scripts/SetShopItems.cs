/*
 * Caches the shop's item array on Init, then sets or clears the active flag of the entry at a
 * given index.
 */
using UnityEngine;

public class SetShopItems : Singleton<SetShopItems>
{
    itemData[] iEntry;
    public override void Init()
    {
        iEntry = ShopManager.instance.iEntry;
    }

    public void ActivateData(int index)
    {
        Debug.Log("iEntry Length: " + iEntry.Length);
        iEntry[index].active = true;
    }

    public void DeactivateData(int index)
    {
        iEntry[index].active = false;
    }
}
