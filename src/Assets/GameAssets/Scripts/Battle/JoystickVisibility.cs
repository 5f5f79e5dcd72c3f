/*
 * Keeps the on-screen joystick hidden until three conditions hold: the battle has started, a mount
 * has spawned, and the scene manager reports the countdown finished. Once they hold, it shows the
 * children and enables the linked joystick. Update polls these conditions only while hidden, so
 * once shown the joystick stays shown until something else deactivates it. A UI blocker's show and
 * hide events deactivate and reactivate the whole object, and Update destroys the object once the
 * podium screen is showing.
 */
using UnityEngine;

namespace GA
{
    public class JoystickVisibility : MonoBehaviour
    {
        [SerializeField]
        bool isVisible = false;

		[SerializeField]
		private bool hasBattleStarted = false;

		[SerializeField]
		private bool DidMountSpawn = false;

		/// <summary>
		/// Fetched in Start. Show and Hide dereference it, so this object needs that joystick
		/// component.
		/// </summary>
		CnControls.SimpleJoystick linkedJoystick;

        #region Standard MonoBehaviour Methods

        // Initialization
        void Start()
        {
			linkedJoystick = GetComponent<CnControls.SimpleJoystick> ();
			// Reset here so serialized inspector values cannot make the joystick appear before the
			// real signals arrive.
			hasBattleStarted = false;
			DidMountSpawn = false;

            Hide();

            // Subscribed here and removed in OnDestroy, so handlers are not left pointing at a
            // destroyed object.
            MonoSingleton<GA.UI.UIDoozyBlockerController>.Get.EventShow += OnUiBlockerOpened;
            MonoSingleton<GA.UI.UIDoozyBlockerController>.Get.EventHide += OnUiBlockerClosed;
        }

        void Update()
        {
			// Destroy takes effect at the end of the frame, so the visibility check below still
			// runs this frame.
			if (BattleSceneManager.Instance.PodiumScreenShow) {
				Destroy (gameObject);
			}
				
            if(!isVisible)
            {
                CheckVisibility();
            }
        }

        void OnDestroy()
        {
            GA.UI.UIDoozyBlockerController blocker = MonoSingleton<GA.UI.UIDoozyBlockerController>.Get;
            if (blocker != null)
            {
                blocker.EventShow -= OnUiBlockerOpened;
                blocker.EventHide -= OnUiBlockerClosed;
            }
        }

        #endregion


		public void OnBattleStarted( bool hasStarted )
		{
			hasBattleStarted = hasStarted;
		}

		public void OnMountSpawned( bool spawned )
		{
			DidMountSpawn = spawned;
		}


		void CheckVisibility()
		{
			if (hasBattleStarted == true && DidMountSpawn == true && BattleSceneManager.Instance.CountDownFinished ) {
				Show ();
			} else {
				Hide ();
			}
		}


		private void Show()
		{
			isVisible = true;

			// show all child objects
			int numChild = transform.childCount;
			for( int i = 0; i < numChild; i++ ) {
				GameObject child = transform.GetChild (i).gameObject;
				child.SetActive (true);
			}

			linkedJoystick.enabled = true;
		}


		private void Hide()
		{
			isVisible = false;

			// hide all child objects
			int numChild = transform.childCount;
			for( int i = 0; i < numChild; i++ ) {
				GameObject child = transform.GetChild (i).gameObject;
				child.SetActive (false);
			}

			linkedJoystick.enabled = false;
		}

        void OnUiBlockerOpened()
        {
            gameObject.SetActive(false);
        }

        void OnUiBlockerClosed()
        {
            gameObject.SetActive(true);
        }
    }
}
