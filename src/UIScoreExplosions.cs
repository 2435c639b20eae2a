/*
 * Shows the explosion meters rounded up each time the label is enabled; 7.5 meters reads as 8.
 */
using UnityEngine;

public class UIScoreExplosions : MonoBehaviour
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
        label.text = Mathf.Ceil(GameplayData.ExplosionsMeters).ToString();
    }
    #endregion
}
