/*
 * A flying currency token. TokenManager sets its look, its spawn position and the particle
 * position of its target hot spot, then SetMove gives it start and end transforms and a duration.
 * Each frame it drifts along a random burst direction whose speed decays, while easing toward the
 * end transform. When the duration has passed, it plays the GetCurrency particle at the stored
 * position, stops moving and reports to finishCallback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prirofen.UI.Widgets
{
	public class Token : MonoBehaviour 
	{
		Transform myTransform;


		public CurrencyType type;
		public Text amount;
		public Image mySprite;

		public delegate void FinishedMove(Token token);
		public FinishedMove finishCallback;

		public bool isMoving;
		private float startTime;
		private float endTime;
		private Transform startPos;
		private Transform endPos;
		private Vector3 particlePosition;

		private Vector3 burstDirection;
		private float burstForce;
		private float minBurstForce = 35;
		private float maxBurstForce = 50;
		private float burstDecay = 0.25f;

		private float currentScale;

		void Start()
		{
			myTransform = transform;

			currentScale = 1;

			float burstAngle = Random.Range(0f,360f);

			burstDirection = Quaternion.AngleAxis(burstAngle,Vector3.forward) * Vector3.right;
			burstDirection = burstDirection.normalized;

			// Burst speed is picked between minBurstForce and maxBurstForce, 35 to 50 units per
			// second.
			burstForce = minBurstForce + Random.Range(0,maxBurstForce-minBurstForce);
		}

		public void SetTokenInfo(CurrencyType type, Sprite gfx, int amount, Transform spawnPoint, string hotSpotID)
		{
			this.type = type;

			mySprite.sprite = gfx;
			this.amount.gameObject.SetActive(false);

			transform.position = spawnPoint.position;

			particlePosition = TokenManager.Get.GetParticlePosition(hotSpotID);
		}

		public void SetMove(Transform startPos, Transform endPos, float duration)
		{
			startTime = Time.time;
			endTime = Time.time + duration;
			this.startPos = startPos;
			this.endPos = endPos;

			isMoving = true;
		}

		void Update()
		{
			if(isMoving == false)
				return;
			
			UpdatePosition();		
			CheckComplete();
		}

		void UpdatePosition()
		{
			float ratio = Mathf.InverseLerp(startTime, endTime, Time.time);
			if(startPos == null)
				Debug.Log("When updating position startPos was null");

			if(endPos == null)
				Debug.Log("When updating position endPos was null");

			if(startPos == null || endPos == null)
				return;


			Vector3 newPosition = myTransform.position;

			newPosition += burstForce * burstDirection * Time.deltaTime;

			// Each frame keeps 75% of the burst speed, per frame rather than per second: 40
			// becomes 30, then 22.5.
			burstForce = Mathf.Lerp(burstForce,0,burstDecay);

			// Each frame covers 3 × deltaTime of the remaining distance, so the token approaches
			// the end without a fixed arrival time.
			newPosition = Vector3.Lerp(newPosition,endPos.position,3 * Time.deltaTime);

			myTransform.position = newPosition;
		}

		void CheckComplete()
		{
			// Completion depends only on endTime, so the token may not yet sit exactly on the end
			// transform when the particle plays.
			if(Time.time > endTime && isMoving == true)
			{
				UIParticleController.Instance.PlayParticleAtPosition(UIParticleController.ParticleTypes.GetCurrency, particlePosition);
				isMoving = false;

				if(this.finishCallback != null)
					this.finishCallback(this);
			}
		}

		void Complete()
		{
			if(this.finishCallback != null)
				this.finishCallback(this);
		}
	}
}
