/*
 * Click handler that raises EndRace and then opens the selection panel.
 */
using UnityEngine;

public class UIEndRace : MonoBehaviour
{
    void OnClick()
    {
        EventManager.OnEndRace();
        UIManager.Instance.OpenPanelSelect();
    }
}
