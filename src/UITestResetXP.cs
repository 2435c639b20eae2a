/*
 * Test button that sets both the saved XP level and the XP to zero on click; it hides itself
 * whenever enabled.
 */
using UnityEngine;

public class UITestResetXP : MonoBehaviour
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
        Database.SaveLevelXP(0);
        Database.SaveXP(0);
    }
    #endregion
}
