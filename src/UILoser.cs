/*
 * Click handler that only raises the DeadEnd event through EventManager.
 */
using UnityEngine;

public class UILoser : MonoBehaviour
{
    void OnClick()
    {
        EventManager.OnDeadEnd();
    }
}
