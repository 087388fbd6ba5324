/*
 * Keeps the current score and the stored high score: Awake publishes the instance as ins and makes
 * sure the HighScore key exists, and every assignment to Score updates the score text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tracking : MonoBehaviour {

    public static Tracking ins;

    public Text ScoreText;
    public Text HighScoreText;

    int score;

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
            ScoreText.text = score.ToString();

            //Display high score
            if (PlayerPrefs.GetInt("HighScore") < score)
            {
                // A new high score is saved and shown as soon as the running score passes it, not
                // when the game ends.
                PlayerPrefs.SetInt("HighScore", score);
                HighScoreText.text = score.ToString();
            }
        }
    }

	void Awake () {
        ins = this;

        if (!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", 0);
        }

        ScoreText.text = "0";
        // A first run finds no key and stores 0 above, so it shows 0.
        HighScoreText.text = PlayerPrefs.GetInt("HighScore").ToString();


    }
}
