/*
 * Raises OnTakeTurbo with this GameObject when a Player-layer collider enters. While enabled, it
 * also asks for its own removal through OnDestroyTurbo whenever PrepareBoss fires.
 */
using UnityEngine;

public class TurboTrigger : MonoBehaviour
{
    private int playerLayer;

    private void Awake()
    {
        playerLayer = LayerMask.NameToLayer("Player");
    }

    private void OnEnable()
    {
        EventManager.PrepareBoss += prepareBossHandler;
    }

    private void OnDisable()
    {
        EventManager.PrepareBoss -= prepareBossHandler;
    }

    private void prepareBossHandler(object sender, System.EventArgs e)
    {
        EventManager.OnDestroyTurbo(gameObject);
    }

    private void OnTriggerEnter(Collider col)
    {
        // Turbo take
        if (col.gameObject.layer == playerLayer)
        {
            EventManager.OnTakeTurbo(gameObject);
        }
    }
}
