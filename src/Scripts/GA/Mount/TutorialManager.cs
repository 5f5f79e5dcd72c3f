using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance;

	public float tutorialTimeElapsed;

	public PotionDetailsPanel itemDetailsPanel;

	void Awake()
	{
		Instance = this;
	}

	public PotionDetailsPanel GetPotionDetailsPanel()
	{
		return itemDetailsPanel;
	}
}
