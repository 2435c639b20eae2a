/*
 * Shows the double-coins button after each race and hides it once coins have been doubled or when
 * the no-ads flag is stored. On mobile a click requests a rewarded ad. On other platforms it
 * raises DoubleScoreCoins directly, which this same component receives and uses to hide itself.
 */
using UnityEngine;

public class UICoinsx2 : MonoBehaviour
{
    void Awake()
    {
        // EndRace is subscribed in Awake rather than OnEnable, so the hidden object still receives
        // it and can reactivate itself.
        EventManager.EndRace += this.endRaceHandler;
    }

    void OnDestroy()
    {
        EventManager.EndRace -= this.endRaceHandler;
    }

    void OnEnable()
    {
        EventManager.DoubleScoreCoins += this.doubleScoreCoinsHandler;

        // This runs on every enable, so when no-ads is set, the reactivation done on EndRace is
        // undone at once.
        if (Database.LoadNoAds())
        {
            this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        EventManager.DoubleScoreCoins -= this.doubleScoreCoinsHandler;
    }

    void OnClick()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdsManager.ShowIncentiviced("double-coins");
        }
        else
        {
            EventManager.OnDoubleScoreCoins();
        }
    }

    private void doubleScoreCoinsHandler(object sender, System.EventArgs e)
    {
        this.gameObject.SetActive(false);
    }

    private void endRaceHandler(object sender, System.EventArgs e)
    {
        this.gameObject.SetActive(true);
    }
}
