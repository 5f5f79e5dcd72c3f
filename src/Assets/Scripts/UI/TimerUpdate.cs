/*
 * Refreshes a countdown label each time the ONE_SECOND event fires. The remaining time comes from
 * getRemainingTime as a file-time tick count, optionally with a TimeSpan from
 * getRemainingTimeSpan. A positive span prints as total hours, minutes and seconds; otherwise the
 * tick count becomes a DateTime printed through format. Delegates should be assigned before Start,
 * which otherwise defaults to the current clock or, in test mode, a 30-second countdown.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text), typeof(Animator))]
public class TimerUpdate : MonoBase 
{
	public delegate long GetRemainingTime();
	public GetRemainingTime getRemainingTime;

	public delegate System.TimeSpan GetRemainingTimeSpan();
	public GetRemainingTimeSpan getRemainingTimeSpan;

	[SerializeField] private bool alwaysBounce;
	[SerializeField]public string format = "{0}{1:H:mm:ss}";
	[SerializeField] private string prefix = string.Empty;
	[SerializeField] private bool showTimerUnderZero = true;
	[SerializeField] private float secondsAwayCompleteBounce = 5;

	public AnimationClip bounce;
	public AnimationClip bounceIn;
	public AnimationClip bounceOut;

	[SerializeField]private bool countDownTest = false;
	private float countDownTestTargetSeconds = 30;

	private Animator myAnimator;
	[SerializeField]private Text timeText;

	public long remainingTime;
	public System.TimeSpan remainingTimeSpan = new System.TimeSpan(0);
	private long testTargeTime;

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		myAnimator = GetComponent<Animator>();
		timeText = GetComponent<Text>();

		AddListener("ONE_SECOND", UpdateTimer);

		// Only a delegate still null at Start is replaced, so one assigned earlier is kept;
		// countDownTest overrides either case.
		if(getRemainingTime == null)
			getRemainingTime = CurrentTime;

		if(countDownTest)
		{
			getRemainingTime = CountDownTime;
			// The test target is stored as an absolute file time, so CountDownTime yields the
			// ticks left until it.
			testTargeTime = System.DateTime.Now.AddSeconds(countDownTestTargetSeconds).ToFileTime();
			Debug.Log("Setting test countdown");
		}
	}

	public long CurrentTime()
	{
		return System.DateTime.Now.ToFileTime();
	}

	public long CountDownTime()
	{
		return testTargeTime - System.DateTime.Now.ToFileTime();
	}

	public void UpdateTimer(EventInfo info)
	{
		remainingTime = getRemainingTime();
		if(getRemainingTimeSpan != null)
			remainingTimeSpan = getRemainingTimeSpan();

		// Negative values are clamped, so a passed deadline shows as zero.
		if(remainingTime < 0)
			remainingTime = 0;


		if(timeText != null)
		{

			if(remainingTimeSpan.Ticks > 0)
			{
				string val = string.Empty;
				// TotalHours is cast so that spans over a day keep counting hours: 1 day 2 h 5 min
				// 9 s prints 26:05:09.
				val += string.Format("{0:00}",(long)remainingTimeSpan.TotalHours);
				val += ":";
				val += string.Format("{0:00}",remainingTimeSpan.Minutes);
				val += ":";
				val += string.Format("{0:00}",remainingTimeSpan.Seconds);
				
				timeText.text = val;
				// Returning here skips DoBounceInOrOut, which only the DateTime path or a missing
				// label reaches.
				return;
			}
			else
			{
				// The file-time epoch begins at midnight, so a tick count under a day prints as a
				// time of day: with the default format, 300,000,000 ticks (30 s) prints 0:00:30
				// after the prefix.
				System.DateTime currentTime= System.DateTime.FromFileTimeUtc(remainingTime);
				timeText.text = string.Format(format, prefix, currentTime);
			}
			
		}

		DoBounceInOrOut(remainingTime);
	}

	void DoBounceInOrOut(long thisTime)
	{
		// With showTimerUnderZero off, a zero time plays bounceOut while the object is still
		// scaled up. A positive time plays bounceIn once the object is scaled near zero, and these
		// scale checks keep either clip from restarting every second.
		if(thisTime == 0 && showTimerUnderZero == false)
		{
			if(transform.localScale.x > 0.5f)
				if(myAnimator != null && bounceOut != null)
					myAnimator.Play(bounceOut.name);
		}
		
		if(thisTime > 0 && showTimerUnderZero == false)
		{
			if(transform.localScale.x < 0.1f)
				if(myAnimator != null && bounceIn != null)
					myAnimator.Play(bounceIn.name);
		}
	}

	void DoBounceTime()
	{
		// Subtracting the file-time epoch turns the tick count into whole seconds: 50,000,000
		// ticks gives 5.
		int secondsAway = Mathf.FloorToInt((float)System.DateTime.FromFileTime(remainingTime).Subtract(System.DateTime.FromFileTime(0)).TotalSeconds);

		// Unless alwaysBounce is set, the bounce plays only within secondsAwayCompleteBounce
		// seconds of zero.
		if(alwaysBounce == false && secondsAway > secondsAwayCompleteBounce)
			return;

		if(remainingTime > 0)
		{	
			myAnimator.Play(bounce.name);
		}
	}
}
