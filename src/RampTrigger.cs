/*
 * Fires the ramp-jump event when a collider on the Player layer enters this trigger.
 */
using UnityEngine;

public class RampTrigger : MonoBehaviour
{
    private int playerLayer;

    private void Awake()
    {
        // Looked up once here, not on every trigger.
        playerLayer = LayerMask.NameToLayer("Player");
    }

    private void OnTriggerEnter(Collider col)
    {
        // Ramp jump
        if (col.gameObject.layer == playerLayer)
        {
            EventManager.OnJumpRamp();
        }
    }
}
