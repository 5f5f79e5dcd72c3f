/*
 * Exposes touch and joystick state through a static Instance assigned in Awake, which readers such
 * as AnalogueStickDisplay pick up in their Start. Each Update resets movementScale to zero and
 * clears pressActive when Fire1 is released. isJoystickZone reports whether the pointer lies in
 * the bottom-left 30% by 30% of the screen.
 */
using UnityEngine;

using CnControls;
using UnityStandardAssets.CrossPlatformInput;

namespace GA
{
    public class JoystickListener : MonoBehaviour
    {
        public static JoystickListener Instance;

		Vector3 movementAxis;
		float movementScale;

		Vector3 anchorPosition;
		public Vector3 inputPosition;

		public bool pressActive;

		float deadzoneSize;
		float stickRange;

		public Vector3 MovementAxis
		{
			get
			{
				return movementAxis;
			}
		}

		public float MovementScale
		{
			get
			{
				return movementScale;
			}
		}

		public Vector3 TouchAnchorPosition
		{
			get
			{
				return anchorPosition;
			}
		}

		public Vector3 TouchCurrentPosition
		{
			get
			{
				return inputPosition;
			}
		}

		/// <summary>
		/// These initializers read the screen size once when the component is created, so the zones
		/// do not follow later resolution changes.
		/// </summary>
		Rect SkillBtnZone = new Rect(Screen.width * 0.675f, 0, Screen.width * 0.325f, Screen.height * 0.2f);
        Rect JoyStickZone = new Rect(0, 0, Screen.width * 0.3f, Screen.height * 0.3f);

        void Awake()
        {
            Instance = this;
        }

     

		void Start () 
		{
			pressActive = false;
			anchorPosition = new Vector3 (Screen.width * 0.2f, Screen.height * 0.2f);

			deadzoneSize = Screen.width * 0.015f;

			// Example: at 1000 pixels wide, the dead zone is 15 pixels and the stick range is 80 −
			// 15 = 65 pixels.
			stickRange = (Screen.width * 0.08f) - (Screen.width * 0.015f);
		}
		
		void Update () 
		{
				
			AnalogueMode ();
		}

		void AnalogueMode()
		{
			movementScale = 0.0f;
			if (CrossPlatformInputManager.GetButtonDown ("Fire1")) 
			{
			} else if(CrossPlatformInputManager.GetButtonUp("Fire1"))
			{
				pressActive = false;
			}
		}

        public bool isJoystickZone()
        {
            // Contains uses only the x and y of the pointer position, in screen coordinates with
            // the origin at bottom-left.
            if (JoyStickZone.Contains(CrossPlatformInputManager.mousePosition))
                return true;

            return false;
        }

    }
}
