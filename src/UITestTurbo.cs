/*
 * Test button that raises EnableTurbo on click; it hides itself whenever enabled.
 */
using UnityEngine;

public class UITestTurbo : MonoBehaviour
{
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        EventManager.OnEnableTurbo();
    }
    #endregion
}
