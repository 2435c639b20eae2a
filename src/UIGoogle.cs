/*
 * Follows the same flow as the Facebook button with a different address; both write the one shared
 * UIManager flag.
 */
using UnityEngine;

public class UIGoogle : MonoBehaviour {

	void OnClick()
	{
        AlleTro.Bridge.openUrl("https://plus.google.com/");
        // Wi-Fi and carrier data count equally, and reachability is read only after openUrl
        // returns.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
        || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            UIManager.Instance.SocialNetworkReward = true;
        }
        else
        {
            UIManager.Instance.SocialNetworkReward = false;
        }
	}
}
