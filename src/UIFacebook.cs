/*
 * Passes a fixed address to AlleTro.Bridge.openUrl, then stores the device's reachability in
 * UIManager's shared reward flag.
 */
using UnityEngine;

public class UIFacebook : MonoBehaviour {

	void OnClick()
	{
        AlleTro.Bridge.openUrl("https://www.facebook.com");
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
        || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            UIManager.Instance.SocialNetworkReward = true;
        }
        else
        {
            // An offline tap overwrites any earlier true value set by either button.
            UIManager.Instance.SocialNetworkReward = false;
        }
	}
}
