/*
 * Reports contacts to EventManager with the transform's instance id. A player contact sends
 * OnTakeReductive, and a boss contact turns the trigger evil and sends OnConvertReductive. After a
 * boss contact, later player contacts pass false until the object is enabled again and reset to
 * good.
 */
using UnityEngine;

public class ReductiveTrigger : MonoBehaviour
{
    private enum Behaviour
    {
        Good,
        Evil
    }

    private Behaviour behaviour;
    private int playerLayer;
    private int bossLayer;


    private void Awake()
    {
        playerLayer = LayerMask.NameToLayer("Player");
        bossLayer = LayerMask.NameToLayer("Boss");
    }

    private void OnEnable()
    {
        behaviour = Behaviour.Good;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == playerLayer)
        {
            EventManager.OnTakeReductive(transform.GetInstanceID(), behaviour == Behaviour.Good);
        }
        else if (col.gameObject.layer == bossLayer)
        {
            behaviour = Behaviour.Evil;
            EventManager.OnConvertReductive(transform.GetInstanceID(), behaviour == Behaviour.Good, transform);
        }
    }

}
