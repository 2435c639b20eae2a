/*
 * Moves a panel's right anchor toward its left over one turbo duration, counted from the race time
 * at enable. It restores the full width on enable and on disable.
 */
using UnityEngine;

public class UITurboBarPanel : MonoBehaviour
{
    #region Private Var
    private UIPanel panel;

    private float turboTime;

    private int leftAnchor;
    private int rightAnchor;
    private int diffAnchor;

    private bool init;
    #endregion
    #region Main methods
    private void Awake()
    {
        panel = GetComponent<UIPanel>();
        leftAnchor = panel.leftAnchor.absolute;
        rightAnchor = panel.rightAnchor.absolute;
        // The span at Awake is the full width used for every later fill.
        diffAnchor = rightAnchor - leftAnchor;
    }

    private void OnEnable()
    {
        updateTurboTime();
        panel.rightAnchor.absolute = rightAnchor;
    }

    private void OnDisable()
    {
        if (panel != null)
        {
            panel.rightAnchor.absolute = rightAnchor;
        }
    }
    #endregion
    #region Private methods

    private void updateTurboTime()
    {
        turboTime = GameplayData.RaceTime;
    }

    private void Update()
    {
        if (GameplayData.Player != null)
        {
            float fill = (turboTime + GameplayData.TurboDuration - GameplayData.RaceTime) / GameplayData.TurboDuration;
            // A span of 200, a duration of 4 and 1 s elapsed give a fill of 0.75, putting the
            // anchor 150 units right of the left anchor.
            panel.rightAnchor.absolute = panel.leftAnchor.absolute + Mathf.RoundToInt(fill * diffAnchor);
        }
    }
    #endregion
}
