/*
 * Shows the stored last score rounded up, read once each time the object is enabled.
 */
using UnityEngine;

public class UILastScore : MonoBehaviour
{
    private UILabel label;  

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        this.label.text = Mathf.Ceil(Database.LoadLastScore()).ToString();
   }
}
