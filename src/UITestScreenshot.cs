/*
 * Test button with no click action that deactivates itself whenever enabled.
 */
using UnityEngine;

public class UITestScreenshot : MonoBehaviour
{
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    #endregion

}
