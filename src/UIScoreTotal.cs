/*
 * Counts the total score up on the label after a half-second pause, then raises EndScoreCounting
 * once the final value is shown.
 */
using UnityEngine;
using System.Collections;

public class UIScoreTotal : MonoBehaviour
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
        label.text = 0.ToString();
        StopCoroutine(setScore());
        StartCoroutine(setScore());
    }
    #endregion

    #region Private methods
    private IEnumerator setScore()
    {
        yield return new WaitForSeconds(0.5f);
        int score = Mathf.CeilToInt(GameplayData.TotalMeters);
        int scoreUI = 0;

        // Steps by a twentieth of the score per frame, with a floor of 1: a score of 1000 steps by
        // 50, and a score of 15 steps by 1.
        int incScore = Mathf.CeilToInt(score / 20);
        if (incScore == 0)
            incScore = 1;

        while (scoreUI < score)
        {
            label.text = scoreUI.ToString();
            scoreUI += incScore;
            yield return 0;
        }

        // The loop exits before showing the step that reaches or passes the score, so the exact
        // total is written here.
        label.text = score.ToString();

        EventManager.OnEndScoreCounting();
    }
    #endregion
}
