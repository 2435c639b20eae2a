/*
 * Test button that marks the tutorial as not done on click; it hides itself whenever enabled.
 */
using UnityEngine;

public class UITestTutorial : MonoBehaviour
{
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        Database.SaveTutorialDone(false);
    }
    #endregion
}
