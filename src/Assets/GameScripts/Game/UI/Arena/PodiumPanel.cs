/*
 * Fills a podium display: DisplayPlayer passes one player's result to the PodiumPosition slot at
 * index pos, which must lie within the players array.
 */
using UnityEngine;
using UnityEngine.UI;

using GA.Network;

namespace GA
{
	public class PodiumPanel : MonoBehaviour
	{
		public PodiumPosition[] players;
		public Button continueButton;

	    void Start()
	    {
		    
	    }

	    void Update()
	    {
		    
	    }
		
		public void DisplayPlayer(int pos, PlayerResult result)
		{
			players[pos].SetStats(result);
		}
		
		public void DisplayRunnerUp(int pos, PlayerResult result)
		{
			
		}
		
		public void onClickedContinueButton()
		{
		}
	}
}
