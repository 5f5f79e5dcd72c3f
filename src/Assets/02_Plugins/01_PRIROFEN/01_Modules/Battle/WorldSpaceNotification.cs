using UnityEngine;
using UnityEngine.UI;

public class WorldSpaceNotification : MonoBehaviour
{
	#region Public Variables
	public Animator animator;
	public Text messageLabel;
	public string animationName = "anim_WSNotificationActivate";
	public float animationLength = 1.2f;	// Time in seconds the animation should play
	public float offsetInterval = 1.2f;		// In Unity Units
	#endregion

	#region Private Variables
	bool isActive;
	Transform myTransform;
	Transform targetTransform;
	float timer;
	int offsetIndex;
	string currentMessage;
	Vector3 offsetVector;
	#endregion

	public bool IsActive
	{
		get { return isActive; }
	}

	public string CurrentMessage
	{
		get { return currentMessage; }
	}

	public Transform CurrentTarget
	{
		get { return targetTransform; }
	}

	public int OffsetIndex
	{
		get { return offsetIndex; }
	}

	/// <summary>
	/// Starts the notification animation. If a notification is already in progress, nothing happens.
	/// </summary>
	/// <param name="message">Text message to be displayed.</param>
	/// <param name="target">Transform to follow (ideal would be mount or avatar).</param>
	/// <param name="offsetIndex">Offset notification up when there are multiple notifications on screen.</param>
	public void Activate(string message, Transform target, int offsetIndex = 0)
	{
		// Check for Transform
		if (myTransform == null)
		{
			myTransform = transform;
		}

		// Start Notification
		if (isActive == false)
		{
			// Reached only when inactive. While a notification runs, its message, target and
			// offset stay unchanged.
			timer = 0f;
			isActive = true;

			targetTransform = target;
			this.offsetIndex = offsetIndex;
			// Offsets stack along world Z, not Y. Index 2 with interval 1.2 places it 2.4 units
			// from the target.
			offsetVector = new Vector3 (0f, 0f, offsetIndex * offsetInterval);

			// Initiate the Animation
			animator.gameObject.SetActive(true);
			// Restarts layer 0 at normalized time 0, so a reused object replays from the
			// beginning.
			animator.Play (animationName, 0, 0f);

			// For the message to be different, we must set the text and call it every time
			currentMessage = message;
			messageLabel.text = currentMessage.ToUpper();
		}
	}

	/// <summary>
	/// Immediate stop the animation and break references to target.
	/// </summary>
	public void Deactivate()
	{
		isActive = false;
		targetTransform = null;
		currentMessage = string.Empty;
		animator.gameObject.SetActive(false);
	}

	void Update()
	{
		// Only do animate when notification is activate
		if (isActive == false)
		{
			return;
		}

		// Follow Mount
		if (targetTransform != null)
		{
			// With a null or destroyed target, the notification stays where it last was until the
			// timer ends.
			myTransform.position = targetTransform.position + offsetVector;
		}

		// Timer Logic
		timer += Time.deltaTime;

		// End of Animation
		if (timer >= animationLength)
		{
			// Ends on the timer rather than on the clip, so animationLength should match the
			// clip's length.
			Deactivate();
		}
	}
}
