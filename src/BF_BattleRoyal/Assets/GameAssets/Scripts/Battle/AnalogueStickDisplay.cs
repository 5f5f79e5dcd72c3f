/*
 * Draws an analogue stick whose back image sits a fixed eighth of the screen width from the
 * bottom-left corner. While Fire1 is held, the stick image follows the touch position reported by
 * JoystickListener. Inside the listener's joystick zone, the stick's offset from the back is
 * clamped to stickSize; outside it, the stick is pinned at full radius in the touch direction.
 * Releasing Fire1 returns the stick to the centre.
 */
using UnityEngine;

using UnityEngine.UI;
using CnControls;
using UnityStandardAssets.CrossPlatformInput;

namespace GA
{
	public class AnalogueStickDisplay : MonoBehaviour 
	{
		private float stickSize;

		private Transform stickTransform;
		private Transform backTransform;

		[SerializeField]
		private Image stickImage;

		[SerializeField]
		private Image backImage;

		[SerializeField]
		private JoystickListener joystickListener;

		void Start () 
		{
			// Replaces any inspector-assigned listener with the singleton, which JoystickListener
			// sets in Awake, so that Awake must have run first.
			joystickListener = JoystickListener.Instance;

			stickTransform = stickImage.transform;
			backTransform = backImage.transform;

			// Example: on a 1080-pixel-wide screen, stickSize and both centre coordinates are 135
			// pixels.
			stickSize = Screen.width * 0.125f;

			stickTransform.position = new Vector3 (Screen.width * 0.125f, Screen.width * 0.125f, 0.0f);
			backTransform.position = new Vector3 (Screen.width * 0.125f, Screen.width * 0.125f, 0.0f);
			backImage.rectTransform.sizeDelta = new Vector2 (stickSize, stickSize);
		}
		
		void LateUpdate () 
		{
			if (CrossPlatformInputManager.GetButton("Fire1") ) 
			{
				if (joystickListener.isJoystickZone ()) 
				{
					// A touch exactly on the centre normalizes a zero vector, which yields zero,
					// so the stick stays centred.
					Vector3 directionAxis = Vector3.Normalize (joystickListener.TouchCurrentPosition - backTransform.position);
					float radius = Vector3.Distance (joystickListener.TouchCurrentPosition, backTransform.position);

					if (radius > stickSize) 
					{
						radius = stickSize;
					}

					stickTransform.position = backTransform.position + radius * directionAxis; 
				} 
				else 
				{
					Vector3 directionAxis = Vector3.Normalize (joystickListener.TouchCurrentPosition - backTransform.position);
                 
					// Outside the zone the touch distance is ignored, so the stick always sits at
					// the rim pointing toward the touch.
					float radius = stickSize;

					stickTransform.position = backTransform.position + radius * directionAxis; 
				}
			}

			if (CrossPlatformInputManager.GetButtonUp ("Fire1")) 
			{
				stickTransform.position = new Vector3 (Screen.width * 0.125f, Screen.width * 0.125f, 0.0f);
			}
		}
	}
}
