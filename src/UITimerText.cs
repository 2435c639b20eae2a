/*
 * Shows the whole seconds left on the save-me countdown, rounded down, and holds the last value
 * while UIManager pauses it. The text is cleared on enable and on disable.
 */
using UnityEngine;

public class UITimerText : MonoBehaviour
{
    #region Private Vars
    private UILabel label;
    #endregion

    #region Main methods
    private void Awake()
    {
        label = GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        
            label.text = string.Empty;
        
    }

    private void OnDisable()
    {
        if (label != null)
        {
            label.text = string.Empty;
        }
    }

    private void Update()
    {
        if (!UIManager.Instance.PauseSaveMeTimer)
        {
            // DeadDuration 5 and a counter of 2.3 leave 2.7, shown as 2.
            label.text = Mathf.FloorToInt(UIManager.Instance.DeadDuration - GameplayData.DeadCounter).ToString();
        }
    }
    #endregion
}
