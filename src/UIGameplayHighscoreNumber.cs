/*
 * Shows the meters still needed to beat the stored high score. Once InvictusScore fires, it shows
 * the current distance instead, in the invictus colour. The text refreshes every 0.1 s. On enable,
 * a deferred initRace resets the text, mode and colour, unless SaveMeCount is nonzero.
 */
using UnityEngine;
using System.Collections;

public class UIGameplayHighscoreNumber : MonoBehaviour
{
    public Color invictus;
    public Color loser;
    
    private UILabel lb;
    private int dif;
    private bool isInvictus;
    private float time;
    private float timeToUpdate = 0.1f;

    void Awake()
    {
        this.lb = this.GetComponent<UILabel>();
        this.time = 0f;
    }

    void OnEnable()
    {
        EventManager.InvictusScore += this.invictusScoreHandler;
        StartCoroutine(this.initRace());
    }

    void OnDisable()
    {        
        EventManager.InvictusScore -= this.invictusScoreHandler;
    }

    void Update()
    {
        this.time += Time.deltaTime;

        if (this.time >= this.timeToUpdate)
        {
            this.time = 0f;

            // Example: high score 500 and TotalMeters 320.4 give ceil(179.6) = 180. Once the score
            // is passed, a negative dif shows 0 until InvictusScore switches the mode.
            this.dif = this.isInvictus ? Mathf.CeilToInt(GameplayData.TotalMeters) : Mathf.CeilToInt(Database.LoadHighscore() - GameplayData.TotalMeters);

            this.lb.text = this.dif >= 0 ? this.dif.ToString() : "0";
        }
    }

    private void invictusScoreHandler(object sender, System.EventArgs e)
    {
        this.lb.color = this.invictus;
        this.isInvictus = true;
    }

    IEnumerator initRace()
    {
        yield return 0;

        if (GameplayData.SaveMeCount == 0)
        {
            this.lb.text = Database.LoadHighscore().ToString();
            // With no stored high score, the run starts in invictus mode.
            this.isInvictus = Database.LoadHighscore() == 0f;
            this.lb.color = this.isInvictus ? this.invictus : this.loser;
        }
    }
}
