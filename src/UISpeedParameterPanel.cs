using UnityEngine;

/// <summary>
/// Widens a panel to show the focused player's upgraded speed against all players in CoreConfig,
/// moving its right anchor instead of a sprite fill. The anchor span and the speed range are
/// captured on the first FocusPlayer event and kept afterward.
/// </summary>
public class UISpeedParameterPanel : MonoBehaviour
{
    #region Private var
    private UIPanel panel;

    private int leftAnchor;
    private int rightAnchor;
    private int diffAnchor;

    private float minValue;
    private float maxValue;
    private bool initialized = false;
    #endregion

    #region Main methods
    private void OnEnable()
    {
        EventManager.FocusPlayer += focusPlayerHandler;
    }

    private void OnDisable()
    {
        EventManager.FocusPlayer -= focusPlayerHandler;
    }
    #endregion
    #region Private methods
    private void focusPlayerHandler(object sender, FocusPlayerEventArgs e)
    { 
        if (!initialized)
        {
            init();
        }

        float fill = (CoreConfig.Instance.players[e.FocusedPlayer].speed.SpeedPlayerUpgraded - minValue) / (maxValue - minValue);
        // Adds the fill's share of the original span to the left anchor: a span of 200 and a fill
        // of 0.5 place the right anchor 100 units right of the left one.
        panel.rightAnchor.absolute = panel.leftAnchor.absolute + Mathf.RoundToInt(fill * diffAnchor);
    }

    private void init()
    {
        initialized = true;
        panel = GetComponent<UIPanel>();
        // Read on first use, so the right anchor's position at that moment marks the full width.
        leftAnchor =panel.leftAnchor.absolute;
        rightAnchor = panel.rightAnchor.absolute;
        diffAnchor = rightAnchor - leftAnchor;
        // Taking 10 off the minimum keeps the slowest player's panel wider than zero and the range
        // never empty.
        minValue = getMin() - 10f;
        maxValue = getMax();
    }

    private float getMin()
    {
        float min = 1000000;
        for (int i = 0; i < CoreConfig.Instance.players.Count; i++)
        {
            if (min > CoreConfig.Instance.players[i].speed.SpeedPlayerUpgraded)
            {
                min = CoreConfig.Instance.players[i].speed.SpeedPlayerUpgraded;
            }
        }

        return min;
    }

    private float getMax()
    {
        float max = -1000000f;
        for (int i = 0; i < CoreConfig.Instance.players.Count; i++)
        {
            if (max < CoreConfig.Instance.players[i].speed.SpeedPlayerUpgraded)
            {
                max = CoreConfig.Instance.players[i].speed.SpeedPlayerUpgraded;
            }
        }

        return max;
    }
    #endregion
}
