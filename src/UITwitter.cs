/*
 * Clicking opens a web page, then sets the shared social reward flag from the current
 * reachability.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITwitter : MonoBehaviour
{
    private void OnClick()
    {
        AlleTro.Bridge.openUrl("https://twitter.com/");
        // Any other reachability, such as NotReachable, falls to the else branch and clears the
        // flag.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            UIManager.Instance.SocialNetworkReward = true;
        }
        else
        {
            UIManager.Instance.SocialNetworkReward = false;
        }
    }
}
