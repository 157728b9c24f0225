/*
 * Drives the shop step of the tutorial. CheckBlink waits two end-of-frames so the shop list has
 * its view elements. If the shop tutorial is on and an entry keyed "4" exists, it disables the
 * back button and all other entries, shows the blend layer and arrow, and makes that entry blink.
 * Buying item 4 while the tutorial is on reverses this and completes the tutorial. The purchase
 * handler is subscribed only while the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class ShopButtonBlink : MonoBehaviour 
{
    public cButton backButton;

    void Start()
    {
        ObjectManager.getGameObject("boosterArrow").SetActive(false);
    }

    void OnEnable()
    {
        ShopManager.itemBoughtEvent += new System.Action<itemData, int, int>(itemBought);
    }

    void OnDisable()
    {
        // A fresh delegate still unsubscribes the handler, because delegate removal matches on
        // target and method.
        ShopManager.itemBoughtEvent -= new System.Action<itemData, int, int>(itemBought);
    }

    public void RemoveBlink()
    {
        backButton.Activate();
    }

    void itemBought(itemData iData, int currentItem, int upgradeStatus)
    {
        // The tutorial is checked as well, so buying item 4 outside the tutorial changes nothing
        // here.
        if (currentItem == 4 && TutorialManager.instance.IsShopButtonTutor())
        {
            ObjectManager.getGameObject("shopBlendLayer").SetActive(false);
            backButton.Activate();
            
            var viewElements = ObjectManager.getGameObject("shopListView").GetComponent<ShopListView>().GetViewElements();
            foreach (var key in viewElements.Keys)
            {
                if (key != "4")
                {
                    viewElements[key].widget.BroadcastMessage("Activate");
                    viewElements[key].widget.BroadcastMessage("removeBlink");
                }
            }

            ObjectManager.getGameObject("boosterArrow").SetActive(false);
            TutorialManager.instance.CompleteTutorial();
        }
    }

    public void CheckBlink()
    {
        // The blend layer is hidden first, so it stays off whenever the tutorial check below
        // fails.
        ObjectManager.getGameObject("shopBlendLayer").SetActive(false);
        StartCoroutine(CheckBlinkRoutine());
    }

    IEnumerator CheckBlinkRoutine()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (TutorialManager.instance.IsShopButtonTutor() && ObjectManager.getGameObject("shopListView").GetComponent<ShopListView>().GetViewElements().ContainsKey("4"))
        {
            backButton.Deactivate();
            ObjectManager.getGameObject("shopBlendLayer").SetActive(true);
            var elements = ObjectManager.getGameObject("shopListView").GetComponent<ShopListView>().GetViewElements();
            ObjectManager.getGameObject("boosterArrow").SetActive(true);
            foreach (var name in elements.Keys)
            {
                if (name != "4")
                {
                    elements[name].widget.BroadcastMessage("Deactivate");
                }
                else
                {
                    elements[name].widget.BroadcastMessage("addBlink");
                }
            }
        }
    }
}
