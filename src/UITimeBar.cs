/*
 * Drains a bar over the time left until the next checkpoint, restarting from full at each
 * crossing. Each crossing samples the time left, and Update divides the current time left by that
 * sample.
 */
using UnityEngine;
using System.Collections;

public class UITimeBar : MonoBehaviour
{
    #region Private Var
    private UISprite sprite;

    private float checkpointTime;
    #endregion

    #region Main methods
    private void Awake()
    {
        sprite = GetComponent<UISprite>();
        sprite.fillAmount = 1;
        // Subscribed in Awake, so crossings are recorded even while the bar is disabled.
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
        sprite.fillAmount = 1f;
    }

    private void checkpointCrossingHandler(object sender, System.EventArgs e)
    {
        StartCoroutine(updateCheckpointTime());
    }

    /// <summary>
    /// Waits one frame before sampling, so the sample is taken after the frame in which the
    /// crossing fired.
    /// </summary>
    private IEnumerator updateCheckpointTime()
    {
        yield return 0;
        checkpointTime = GameplayData.CheckpointTime - GameplayData.RaceTime;
    }

    private void Update()
    {
        // Example: a sample of 20 s with 10 s left now gives a fill of 0.5.
        if (GameplayData.Player != null)
            sprite.fillAmount = (GameplayData.CheckpointTime - GameplayData.RaceTime) / checkpointTime;

    }
    #endregion
}
