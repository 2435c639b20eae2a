/*
 * Test button that raises DeadEnd on click; it hides itself whenever enabled.
 */
using UnityEngine;

public class UITestDead : MonoBehaviour
{
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        EventManager.OnDeadEnd();
    }
    #endregion
}
