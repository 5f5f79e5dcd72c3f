/*
 * Displays one leaderboard row. Leaderboard fills the rank, name and score strings before Start
 * copies them into the Text fields. It then calls the reward and movement setters, which toggle
 * chest, gold and gem icons and the up, down or same marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class leaderboardEntry : MonoBehaviour
{
    public string rankString;
    public string usernameString;
    public string scoreString;

    public GameObject DivisionIcon;
    public GameObject ChestWood;
    public GameObject ChestGold;
    public GameObject ChestSilver;
    public GameObject ChestPlatinum;

    public GameObject PlayerArrow;
    public class EntryRewardItem : MonoBehaviour
    {
        public IconImage icon;
        public Text valueText;
    }

    public Transform entryRewardContainer;
	public Image GemImage;
    public Text GemText;
    public Image GoldImage;
    public Text GoldText;
    public GameObject PositionUp;
    public GameObject PositionDown;
    public GameObject PositionSame;
    public Text PositionText;

    public Text rank;
    public Text username;
    public Text score;

    void Start()
    {
        // Strings changed after Start are not shown, since this copy runs once.
        rank.text = rankString;
        username.text = usernameString;
        score.text = scoreString;
    }


    /// <summary>
    /// Adds the reward item.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="category">Category.</param>
    /// <param name="iconReference">Icon reference.</param>
    /// <param name="value">Value.</param>
    public void AddRewardItem(string type, string category, string iconReference, int value)
    {
    }

    /// <summary>
    /// Sets a chest reward if any.
    /// </summary>
    /// <param name="value">Hardcoded Reference Image.</param>
    public void SetChestReward(string value)
    {
        // A null value hides all four chests. Any other value posts a "chest_capture" notification
        // with "league_" plus the value, then shows only the matching chest. "0" also selects the
        // wood chest, and a value matching no chest hides all four. Example: "ChestGold" shows
        // only the gold chest.
        if (value == null)
        {
            ChestWood.SetActive(false);
            ChestSilver.SetActive(false);
            ChestGold.SetActive(false);
            ChestPlatinum.SetActive(false);
            return;
        }

        Notification.Post("chest_capture", "earned", "league_" + value);

        ChestWood.SetActive(value.Equals("0") || value.Equals("ChestWood"));
        ChestSilver.SetActive(value.Equals("ChestSilver"));
        ChestGold.SetActive(value.Equals("ChestGold"));
        ChestPlatinum.SetActive(value.Equals("ChestPlatinum"));
    }

    /// <summary>
    /// Sets the gem reward.
    /// </summary>
    /// <param name="value">Value of reward.</param>
    public void SetGemReward(string value)
    {
        int myValue = 0;
        // Non-numeric or negative text hides the icon and shows "---" without toggling the text
        // object. "0" hides both icon and text. Any other number, for example "15", shows both
        // with that text.
        if (int.TryParse(value, out myValue))
        {
            if (myValue< 0)
            {
                GemImage.gameObject.SetActive(false);
                GemText.text = "---";
                return;
            }
            bool activeness = (value.Equals("0") || value.Equals("None"));
            GemImage.gameObject.SetActive(!activeness);
            GemText.gameObject.SetActive(!activeness);
            GemText.text = value;
        }
        else
        {
            GemImage.gameObject.SetActive(false);
            GemText.text = "---";
        }
    }

    /// <summary>
    /// Sets the gold reward.
    /// </summary>
    /// <param name="value">Value of reward.</param>
    public void SetGoldReward(string value)
    {
        int myValue = 0;
        // Follows the same rules as SetGemReward, applied to the gold icon and text.
        if (int.TryParse(value, out myValue))
        {
            if (myValue < 0)
            {
                GoldImage.gameObject.SetActive(false);
                GoldText.text = "---";
                return;
            }
            bool activeness = (value.Equals("0") || value.Equals("None"));
            GoldImage.gameObject.SetActive(!activeness);
            GoldText.gameObject.SetActive(!activeness);
            GoldText.text = value;
        }
        else
        {
            GoldImage.gameObject.SetActive(false);
            GoldText.text = "---";
        }
    }

    /// <summary>
    /// Sets the position change - move up, down, or stay
    /// </summary>
    /// <param name="change">Change in direction.</param>
    public void SetPositionChange(int change)
    {
        // Example: 2 shows the up marker with "+2"; -3 shows the down marker with "-3"; 0 shows
        // the same marker and hides the text.
        PositionSame.SetActive(change == 0);
        PositionUp.SetActive(change > 0);
        PositionDown.SetActive(change < 0);
        PositionText.gameObject.SetActive((change != 0));
        
        string direction = string.Empty;
        if (change > 0)
        {
            direction = "+" + change;
        }
        else
        {
            direction = change.ToString();
        }

        PositionText.text = direction;
    }
}
