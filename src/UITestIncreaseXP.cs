/*
 * Test button that adds 10000 to the saved XP per click; it deactivates itself whenever enabled.
 */
using UnityEngine;

public class UITestIncreaseXP : MonoBehaviour
{
    #region Private
    private int currentPlayer;
    #endregion
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        Database.SaveXP(Database.LoadXP() + 10000);
    }
    #endregion
}
