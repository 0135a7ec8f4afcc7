/*
 * Shows the final score by counting the displayed number up to the target.
 */
using UnityEngine;
using System.Collections;

public class ScoreCounter : MonoBehaviour {
    private int mScore;
    private int score;

    void Awake()
    {
        int fontSize = Mathf.RoundToInt(80 * Screen.width / UConstant.MASTER_WIDTH);
        guiText.fontSize = fontSize;
    }

    public void StartScoreCounter(int score)
    {
        mScore = score;

        StartCoroutine("Counter");
    }

    public IEnumerator Counter()
    {
        // Counts from the current value up to mScore inclusive, one step per 0.01 s. A target of
        // 3, for example, shows 0, 1, 2, 3.
        while (score <= mScore)
        {
            guiText.text = "SCORE:      " + score;
            score++;
            yield return new WaitForSeconds(0.01f);
        }
    }
}
