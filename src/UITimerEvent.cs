/*
 * Shows the event's seconds left, rounded up with a '"' mark, and "0" without the mark once time
 * runs out; InitBoss writes the full duration first.
 */
using UnityEngine;

public class UITimerEvent : MonoBehaviour
{
    #region Private vars
    private UILabel label;
    #endregion

    #region Main methods
    private void Awake()
    {
        label = GetComponent<UILabel>();
        EventManager.InitBoss += initEventHandler;
    }

    private void OnDestroy()
    {
        EventManager.InitBoss -= initEventHandler;
    }

    private void initEventHandler(object sender, GameplayEventArgs e)
    {
        label.text = Mathf.CeilToInt(e.EventDuration).ToString() + '"';
    }

    private void Update()
    {
        // Example: 4.2 s left shows 5".
        label.text = (GameplayData.EventTimeLeft > 0f)? Mathf.CeilToInt(GameplayData.EventTimeLeft).ToString() + '"': "0";
    }
    #endregion
}
