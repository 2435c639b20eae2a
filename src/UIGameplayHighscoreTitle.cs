/*
 * Sets the heading above the score target. It shows "SCORE TO BEAT" normally and "NEW HIGH SCORE"
 * when no high score is stored yet or when InvictusScore fires. initRace runs one frame late, on
 * enable and on each StartRace, and leaves the text alone when SaveMeCount is nonzero.
 */
using UnityEngine;
using System.Collections;

public class UIGameplayHighscoreTitle : MonoBehaviour
{
    private UILabel lb;

    void Awake()
    {
        this.lb = this.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        EventManager.StartRace += this.startRaceHandler;
        EventManager.InvictusScore += this.invictusScoreHandler;
        StartCoroutine(this.initRace());
    }

    void OnDisable()
    {        
        EventManager.StartRace -= this.startRaceHandler;
        EventManager.InvictusScore -= this.invictusScoreHandler;
    }

    private void startRaceHandler(object sender, StartRaceEventArgs e)
    {
        StartCoroutine(this.initRace());
    }

    private void invictusScoreHandler(object sender, System.EventArgs e)
    {
        this.lb.text = "NEW HIGH SCORE";
    }

    IEnumerator initRace()
    {
        yield return 0;

        if (GameplayData.SaveMeCount == 0)
        {
            this.lb.text = Database.LoadHighscore() == 0f ? "NEW HIGH SCORE" : "SCORE TO BEAT";
        }
    }
}
