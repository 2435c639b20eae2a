using UnityEngine;

public class CoinTrigger : MonoBehaviour
{
    private int playerLayer;

    private void Awake()
    {
        playerLayer = LayerMask.NameToLayer("Player");
    }

    private void OnTriggerEnter(Collider col)
    {
        // Coin take
        if (col.gameObject.layer == playerLayer)
        {
            EventManager.OnTakeCoin(gameObject);
        }
    }
}
