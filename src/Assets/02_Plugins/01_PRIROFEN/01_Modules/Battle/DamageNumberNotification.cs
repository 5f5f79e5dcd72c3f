using UnityEngine;
using UnityEngine.UI;

public class DamageNumberNotification : MonoBehaviour
{
	#region Public Variables
	public enum DigitColors
	{
		Attack,
		HeavyAttack,
		Damage,
		Heal
	}

	public float lifeTime = 1.2f;
	public float verticalOffset = 2f;
	public float animationRadius = 90f;
	public float animationForce = 2f;
	public float animationGravity = 2f;
	public float scaleMin = 0.5f;
	public float scaleMax = 2f;
	public float scaleValueMedian = 200f; // Damage per level / Way to adjust scaling when mount has low or high levels
	public float scaleLevelRange = 2.2f; // Way to bias the scaling between lowest and highest mount levels. Range: 1.0 - 2.2
	public float scaleLevelMax = 12f; // Should be maximum level for the mounts in game. Only used if scaleLevelRange is used to distribute scaling
	public bool enableFadeOut = true;
	public float fadeOutCurveFactor = 2f;

	public Transform canvasTransform;
	public Text messageLabel;
	public Color attackColor;
	public Color heavyAttackColor;
	public Color damageColor;
	public Color healColor;
	#endregion

	#region Private Variables
	bool isActive;
	Transform myTransform;
	float timer;
	Vector3 direction;
	float currentDropSpeed;
	#endregion

	public bool IsActive
	{
		get { return isActive; }
	}

	/// <summary>
	/// Public interface for initiating damage numbers.
	/// </summary>
	/// <param name="value">Numeric int value.</param>
	/// <param name="mountLevel">Mount level. Used for dynamically biasing the scale range when using multiple mount levels.</param>
	/// <param name="position">Where to instantiate the notification.</param>
	public void Activate (int value, int mountLevel, Vector3 position, DigitColors digitColor = DigitColors.Damage)
	{
		// Check for Transform
		if (myTransform == null)
		{
			myTransform = transform;
		}

		// Start Notification
		if (isActive == false)
		{
			// Determine Absolute Value
			float absoluteValue = Mathf.Abs (value);

			// Reset Values
			isActive = true;
			// Reached only when inactive. A call during a running animation is ignored, so a
			// number in flight never restarts.
			timer = 0f;

			// Activate Digit GameObject
			canvasTransform.gameObject.SetActive (true);

			// Determine its start position + offset
			Vector3 modifiedPosition = position;
			modifiedPosition.y += verticalOffset;
			transform.position = modifiedPosition;

			// Generate random direction within the general parameters
			float angle = 0.5f * (180f - animationRadius) + Random.Range (0f, animationRadius);
			// With animationRadius 90 the angle spans 45..135 degrees about Z, so the push always
			// has an upward component.
			direction = Quaternion.AngleAxis (angle, Vector3.forward) * Vector3.right;
			direction = direction.normalized;
			// The drop speed restarts from zero on every activation.
			currentDropSpeed = 0f;

			// Get initial scale from mount level info
			float scaleRange = 1f + (scaleLevelRange - 1f) * (mountLevel / (scaleLevelMax - 1f));
			// scaleLevelMax must exceed 1. Example with level 0: value 200 gives 200/(1*200) = 1.
			// With level 11 and defaults: range 2.2, and 200/440 = 0.45 is clamped to 0.5.
			float initialScale = Mathf.Clamp (absoluteValue / (scaleRange * scaleValueMedian), scaleMin, scaleMax);
			canvasTransform.localScale = initialScale * Vector3.one;

			// Set Label
			messageLabel.text = absoluteValue.ToString();
			// Only the magnitude is shown, so color alone tells kinds apart. Setting the color
			// also restores the alpha that the last fade lowered.
			messageLabel.color = GetColor (digitColor);
		}
	}

	private Color GetColor(DigitColors digitColor)
	{
		// Any enum value without a case falls back to white.
		Color resultColor = Color.white;

		switch (digitColor)
		{
			case DigitColors.Attack:
				resultColor = attackColor;
				break;
			case DigitColors.HeavyAttack:
				resultColor = heavyAttackColor;
				break;
			case DigitColors.Damage:
				resultColor = damageColor;
				break;
			case DigitColors.Heal:
				resultColor = healColor;
				break;
		}

		return resultColor;
	}

	private void SetAlpha(float alpha)
	{
		var color = messageLabel.color;
		color.a = alpha;
		messageLabel.color = color;
	}

	public void Deactivate()
	{
		// Reset Label
		messageLabel.text = string.Empty;

		// End Notification
		isActive = false;

		// Deactivate Digit GameObject
		canvasTransform.gameObject.SetActive (false);
	}

	void Update()
	{
		// Only do animate when notification is activate
		if (isActive == false)
		{
			return;
		}

		// Animation: Push it outwards w/ gravity
		Vector3 modifiedPosition = transform.position + animationForce * direction * Time.deltaTime;
		modifiedPosition.y -= currentDropSpeed * Time.deltaTime;
		// The fall speed grows by animationGravity every second, so the drop accelerates over the
		// lifetime.
		currentDropSpeed += animationGravity * Time.deltaTime;
		transform.position = modifiedPosition;

		// Timer Logic
		timer += Time.deltaTime;

		// With fadeOutCurveFactor 2, alpha stays 1 for the first half of lifeTime, then falls
		// linearly to 0 at the end.
		if (enableFadeOut == true)
		{
			//fade out
			SetAlpha(Mathf.Clamp01(fadeOutCurveFactor * (1 - timer /lifeTime)));
		}

		// End of Lifetime
		if (timer >= lifeTime)
		{
			// Hides the canvas; Activate can then reuse this object.
			Deactivate();
		}
	}
}
