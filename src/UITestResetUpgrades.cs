/*
 * Test button that calls Database.ResetUpgrades on click; it deactivates its own GameObject
 * whenever enabled.
 */
using UnityEngine;

public class UITestResetUpgrades : MonoBehaviour
{
    #region Private Var
    private int currentPlayer;
    #endregion

    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        Database.ResetUpgrades();
    }
    #endregion
}
