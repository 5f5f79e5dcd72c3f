/*
 * Fills a runner-up row with name, score and prestige, and shows a prestige change only on the
 * local player's row.
 */
using UnityEngine;
using UnityEngine.UI;

using GA.Network;

namespace GA
{
	public class PodiumRunnerUpSlot : MonoBehaviour
	{
		public Text playerNameText;
		public Text playerScoreText;
		public Text playerPrestigeText;
		public Text prestigeChangeText;
		public Slider prestigeSlider;
		public Image prestigeImage;

		// Use this for initialization
		void Start()
		{
		
		}
		
		// Update is called once per frame
		void Update()
		{
		
		}

		public void SetStats(PlayerResult result)
		{
			playerNameText.text = result.playerName;
			playerScoreText.text = result.score.ToString();
			playerPrestigeText.text = result.prestige.ToString();

			if (result.isPlayer)
			{
				string s = string.Empty;
				// Non-negative changes get an explicit "+ " prefix, so 5 shows as "+ 5" and 0 as
				// "+ 0"; negatives keep their own sign, so -3 shows as "-3".
				if (result.prestigeChange >= 0)
				{
					s = "+ ";
				}
				prestigeChangeText.text = s + result.prestigeChange.ToString();
			}
			else
			{
				prestigeChangeText.text = string.Empty;
			}
		}
	}
}
