/*
 * Test button that opens the ad mediation test suite through Bridge; it hides itself whenever
 * enabled.
 */
using UnityEngine;

public class UITestAds : MonoBehaviour
{
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        AlleTro.Bridge.showMediationTestSuiteHeyzapAds();
    }
    #endregion
}
