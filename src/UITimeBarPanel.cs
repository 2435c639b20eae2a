/*
 * Shrinks a panel toward its left anchor as the time to the next checkpoint runs out, and returns
 * it to full width at each crossing. The anchor span read in Awake is the full width, and each
 * crossing samples the time left that Update measures against.
 */
using UnityEngine;
using System.Collections;

public class UITimeBarPanel : MonoBehaviour
{
    #region Private Var
    private UIPanel panel;

    private float checkpointTime;

    private int leftAnchor;
    private int rightAnchor;
    private int diffAnchor;
    #endregion

    #region Main methods
    private void Awake()
    {
        panel = GetComponent<UIPanel>();

        leftAnchor = panel.leftAnchor.absolute;
        rightAnchor = panel.rightAnchor.absolute;

        diffAnchor = rightAnchor - leftAnchor;

        panel.rightAnchor.absolute = rightAnchor;
        
        // Subscribed in Awake, so crossings still update the sample while the panel is disabled.
        EventManager.EndRace += endRaceHandler;
        EventManager.CheckpointCrossing += checkpointCrossingHandler;
    }

    private void OnDestroy()
    {
        EventManager.EndRace -= endRaceHandler;
        EventManager.CheckpointCrossing -= checkpointCrossingHandler;
    }

    private void OnEnable()
    {
        StartCoroutine(updateCheckpointTime());
    }
    #endregion
    #region Private methods
    private void endRaceHandler(object sender, System.EventArgs e)
    {
        panel.rightAnchor.absolute = rightAnchor;
    }

    private void checkpointCrossingHandler(object sender, System.EventArgs e)
    {
        StartCoroutine(updateCheckpointTime());
    }

    /// <summary>
    /// Samples one frame later, so the reading comes after the frame in which the crossing fired.
    /// </summary>
    private IEnumerator updateCheckpointTime()
    {
        yield return 0;
        checkpointTime = GameplayData.CheckpointTime - GameplayData.RaceTime;
    }

    private void Update()
    {
        if (GameplayData.Player != null)
        {
            float fill = (GameplayData.CheckpointTime - GameplayData.RaceTime) / checkpointTime;
            // A span of 200 with 5 of 20 seconds left puts the right anchor 50 units right of the
            // left anchor.
            panel.rightAnchor.absolute = panel.leftAnchor.absolute + Mathf.RoundToInt(fill * diffAnchor);
        }            
    }
    #endregion
}
