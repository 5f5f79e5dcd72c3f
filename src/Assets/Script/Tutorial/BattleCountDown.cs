using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GA
{
	public class BattleCountDown : MonoBehaviour
	{
		public Text countText;

		public void Open(int seconds)
		{
			Open_Tutorial(seconds);
		}

		public void Open_Tutorial(int seconds)
		{
			gameObject.SetActive(true);
			StartCoroutine(CountDown(seconds));
		}

		IEnumerator CountDown(int seconds)
		{
			for (int i = seconds; i > 0; i--)
			{
				countText.text = i.ToString();
				yield return new WaitForSeconds(1f);
			}
			gameObject.SetActive(false);
		}
	}
}
