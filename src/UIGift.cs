/*
 * On click, finds the named scene object and calls openLink on its RevMobAds component. While
 * enabled, a RevMobFailed event falls back to showing the main-menu promotion.
 */
using System;
using UnityEngine;

public class UIGift : MonoBehaviour
{
	void OnEnable()
    {
        EventManager.RevMobFailed += this.revMobFailedHandler;
    }
	
	void OnDisable()
    {
        EventManager.RevMobFailed -= this.revMobFailedHandler;
    }
	
	void OnClick() 
	{
        // GameObject.Find returns null when no active object has this name.
        RevMobAds revmob = GameObject.Find("RevMob").GetComponent<RevMobAds>();
        revmob.openLink();
	}

    public void revMobFailedHandler(object sender, System.EventArgs e)
    {
        AdsManager.ShowPromotion("main-menu", true);
    }
}
