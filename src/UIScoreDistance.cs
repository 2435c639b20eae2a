/*
 * Shows the distance meters rounded up each time the label is enabled, so 240.2 meters reads 241.
 */
using UnityEngine;

public class UIScoreDistance : MonoBehaviour
{
    #region Private Var
    private UILabel label;
    #endregion

    #region Main methods
    private void Awake()
    {
        label = GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        label.text = Mathf.Ceil(GameplayData.DistanceMeters).ToString();
    }
    #endregion
}
