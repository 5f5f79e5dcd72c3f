/*
 * Drives a sibling TimerUpdate countdown toward one of three deadlines: a league end, the next
 * free chest, or a battle chest's opening time. Each start method stores the deadline in
 * targetRealTimeUTC as a Windows file time (100-nanosecond ticks, UTC). It then hands
 * RemainingTime to the TimerUpdate as a delegate, so the TimerUpdate can poll the time left. Cloud
 * times arrive as milliseconds and are converted through the 1970 UTC epoch.
 */
using UnityEngine;
using GA;
using System.Collections.Generic;

[RequireComponent(typeof(TimerUpdate))]
public class ChestTimer:MonoBehaviour
{
	public int index;
	TimerUpdate timer;
	public long targetRealTimeUTC;
	public GameObject unityText;
	BattleChestItem chest;
	long leagueEndTime;
	void Start()
	{
	}
	/// <summary>
	/// Also hands over RemainingTimeSpan, which measures time against leagueEndTime, so that field
	/// is set before the TimerUpdate can poll it.
	/// </summary>
	public void startLBTimer(long leagueEndTime)
	{

		timer = GetComponent<TimerUpdate> ();
		this.leagueEndTime = leagueEndTime;
		
		timer.getRemainingTime = RemainingTime;
		timer.getRemainingTimeSpan = RemainingTimeSpan;


		System.DateTime posTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(leagueEndTime).ToLocalTime();
		System.DateTime currentTime = System.DateTime.UtcNow;

		// A file-time difference is in 100-ns ticks, the same unit TimeSpan uses; a deadline one
		// hour away gives 36,000,000,000 ticks.
		System.TimeSpan timeSpan    = new System.TimeSpan(posTime.ToFileTime() - currentTime.ToFileTime());
		targetRealTimeUTC = System.DateTime.UtcNow.AddSeconds(timeSpan.TotalSeconds).ToFileTime();

		timer.remainingTimeSpan = RemainingTimeSpan();
		timer.remainingTime = RemainingTime();



		Notification.Post("ONE_SECOND");
	}
	
	public void startFreeChestTimer(long lastFreeChestTime)
	{
		timer = GetComponent<TimerUpdate> ();
		timer.getRemainingTime = RemainingTime;
		long time = lastFreeChestTime;
		// The next free chest is due one interval after the last claim, with both values in
		// milliseconds.
		System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(time + MetaCloud.GetFreeChestInterval());
		targetRealTimeUTC = dt.ToFileTime();
		timer.remainingTime = RemainingTime();

		Notification.Post("ONE_SECOND");
	}
	public void startChestTimer(int chestIndex)
	{
		index = chestIndex;
		timer = GetComponent<TimerUpdate> ();
		
		timer.getRemainingTime = RemainingTime;
		
		// In the Tutorial scene no cloud chest is read, and targetRealTimeUTC keeps its earlier
		// value.
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial")
			return;
		
		List<object> chestList = PlayerCloud.GetBattleChestArray();
		chest = CloudTools.GetObject<BattleChestItem> ((Dictionary<string, object>)chestList[index]);
		
		// For an already opened chest, the deadline is left unchanged.
		if (chest.isOpened == false)
		{
			System.DateTime posTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(chest.openDateTime).ToLocalTime();
			System.DateTime currentTime = System.DateTime.UtcNow;
			
			System.TimeSpan timeSpan    = new System.TimeSpan(posTime.ToFileTime() - currentTime.ToFileTime());
			targetRealTimeUTC = System.DateTime.UtcNow.AddMinutes(timeSpan.TotalMinutes).ToFileTime();


		}

		timer.remainingTime = RemainingTime();
		Notification.Post("ONE_SECOND");
	}

	/// <summary>
	/// Sets the deadline without fetching the TimerUpdate, so timer must already be assigned by a
	/// start method. An out-of-range chestId gives a deadline 10000 minutes (about 6.9 days) ahead.
	/// </summary>
	public void Init(int chestId)
	{
		
		BattleChestItem battleChest = null;
		if(PlayerCloud.GetPlayerData().battleChest.Count > chestId)
		{
			battleChest = PlayerCloud.GetPlayerData().battleChest[chestId];
		}
		if(battleChest != null)
		{
			targetRealTimeUTC = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(battleChest.openDateTime).ToFileTime();
		}
		else
			targetRealTimeUTC = System.DateTime.UtcNow.AddMinutes(10000).ToFileTime();
			
		timer.getRemainingTime = RemainingTime;			
	}
	
	public System.TimeSpan RemainingTimeSpan()
	{
		System.DateTime currentTime = System.DateTime.UtcNow;
		System.DateTime posTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(leagueEndTime).ToLocalTime();

		System.TimeSpan timeSpan    = new System.TimeSpan(posTime.ToFileTime() - currentTime.ToFileTime());

		return timeSpan;
	}
	/// <summary>
	/// The result is positive while the deadline is ahead and negative after it, in 100-ns ticks.
	/// </summary>
	public long RemainingTime()
	{
		long time = targetRealTimeUTC - System.DateTime.UtcNow.ToFileTime();
		return time;
	}
}
