/*
 * Displays the stored high score rounded up, reading it on each enable and again whenever
 * UpdateUIHighscore fires while the object is active.
 */
using UnityEngine;

public class UIHighscore : MonoBehaviour
{
    private UILabel label;  

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        this.label.text = Mathf.Ceil(Database.LoadHighscore()).ToString();
        EventManager.UpdateUIHighscore += this.updateUIHighscoreHandler;
    }

    void OnDisable()
    {
        EventManager.UpdateUIHighscore -= this.updateUIHighscoreHandler;
    }

    private void updateUIHighscoreHandler(object sender, System.EventArgs e)
    {
        this.label.text = Mathf.Ceil(Database.LoadHighscore()).ToString();
    }
}
