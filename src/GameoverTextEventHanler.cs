/*
 * Starts the score count-up display using the player's current score.
 */
using UnityEngine;

public class GameoverTextEventHanler : MonoBehaviour {
    public ScoreCounter scoreCounter;
    public void end()
    {
        scoreCounter.StartScoreCounter(GameManager.instance.getScore());
    }
}
