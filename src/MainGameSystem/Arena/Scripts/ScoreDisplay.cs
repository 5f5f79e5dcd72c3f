/*
 * Score label for one battler: it keeps a float score clamped at zero and rewrites its text, as a
 * tutorial label plus the score rounded up, whenever the score is added to or reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour {
	[SerializeField]
	private Text playerNameScoreText;
	[SerializeField]
	private Image currMountImage;
	[SerializeField]
	private Image activePlayerMarker;

	private float score = 0f;
    [SerializeField]
    private int battlerId = -2; // -2: AI's id

	
	public void SetAsPlayer() {
		// Marks the local player's row with a larger maximum text size, bold text and the marker
		// image.
		playerNameScoreText.resizeTextMaxSize = 48;
		playerNameScoreText.fontStyle = FontStyle.Bold;
		activePlayerMarker.gameObject.SetActive(true);
	}

	public void SetText(string text) {
		playerNameScoreText.text = text;
	}

	public void SetTutorialText() {
        // Ids 0 to 3 pick a label; any other id, including the default -2, keeps the current text
        // and the score is appended to it.
        if (battlerId == 0)
        {
            playerNameScoreText.text = "Player: ";
        }
		else if (battlerId == 1)
		{
			playerNameScoreText.text = "Enemy 1: ";
		}
		else if (battlerId == 2)
		{
			playerNameScoreText.text = "Enemy 2: ";
		}
		else if (battlerId == 3)
		{
			playerNameScoreText.text = "Enemy 3: ";
		}

        // The score is rounded up before display: 2.1 shows as 3.
        playerNameScoreText.text += Mathf.CeilToInt(score).ToString();
	}
	public void AddScore(float add) {
		score += add;

        // Adding a negative amount never takes the score below zero: a score of 1 plus -3 becomes
        // 0.
        if (score < 0)
        {
            score = 0f;
        }
        SetTutorialText();

    }
	public void ResetScore() {
		score = 0f;

        SetTutorialText();

    }
    public float GetScore() {
        return score;
    }

    public void SetBattlerId(int id) {
        battlerId = id;
    }

    public int GetBattlerId() {
        return battlerId;
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
