using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GA;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance;

	public float battleTimeLeft;
	public float tutorialTimeElapsed;
	public int battleNumber = 1;
	public TutorialOverlay tutorialOverlay;

	public PotionDetailsPanel itemDetailsPanel;

	Dictionary<int, float> scores = new Dictionary<int, float>();

	void Awake()
	{
		Instance = this;
	}

	public PotionDetailsPanel GetPotionDetailsPanel()
	{
		return itemDetailsPanel;
	}

	void Update()
	{
		tutorialTimeElapsed += Time.deltaTime;
	}

	public void FocusAtRectTransform(RectTransform obj, bool show)
	{
		if (show)
			tutorialOverlay.SetFocusTarget(obj);
		else
			tutorialOverlay.Hide();
	}

	public bool AnalyticsRepeated(string id)
	{
		return false;
	}

	public static TutorialManager FindInScene()
	{
		return FindObjectOfType<TutorialManager>();
	}

	public float GetScore(int battlerId)
	{
		float score;
		return scores.TryGetValue(battlerId, out score) ? score : 0f;
	}

	public int GetHighestScorerByPeerId()
	{
		if (scores.Count == 0)
			return -1;
		return scores.OrderByDescending(s => s.Value).First().Key;
	}

	public void AddTutorialScore(int battlerId, float scoreAdd)
	{
		scores[battlerId] = GetScore(battlerId) + scoreAdd;
	}

	public void PlayCrowdCheer_Kill()
	{
		Debug.Log("[Tutorial] crowd cheers a kill");
	}

	public void PlayCrowdCheer_Killed()
	{
		Debug.Log("[Tutorial] crowd cheers a death");
	}

	public void ShowStreakShoutout_DragonRoasting()
	{
	}

	public void ShowKilledByShoutout()
	{
	}

	public void ShowHelp_WaitForCooldown()
	{
		Debug.Log("[Tutorial] wait for the cooldown");
	}

	public void CrystalBuffShattered()
	{
		Debug.Log("[Tutorial] crystal shattered");
	}

	public void ProcessPlayerDeath(MountManager m)
	{
		PlayMakerFSM.BroadcastEvent("TutorialPlayerKilled");
	}
}
