/*
 * Connects the Tapjoy SDK after the login-success event and shows a main menu placement. Each load
 * of MainMenu creates the placement and requests its content, and the static content-ready handler
 * shows it once it is ready.
 */
using UnityEngine;
using System.Collections;

namespace GA.Systems.Ads
{
    public class TapJoyHelper : MonoBase
    {
        TapjoyUnity.TJPlacement mainMenuPlacement;
        protected override void Start()
        {
            base.Start();
            AddListener("CONNECT_LOGINSUCCESS", OnLogin);
            TapjoyUnity.TJPlacement.OnContentReady += HandlePlacementContentReady;
        }

        public void OnLogin(EventInfo info)
        {
            string key = ApiKeyLibrary.Get.GetKey("tapjoy_android");
            // Without a key the SDK is never connected, and only a log line is written.
            if (!string.IsNullOrEmpty(key))
            {
                TapjoyUnity.Tapjoy.Connect(key);
            }
            else
            {
                Debug.Log("Tapjoy key is missing");
            }
        }

        void OnLevelWasLoaded(int level)
        {
            string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            if (scene == "MainMenu")
            {
                mainMenuPlacement = TapjoyUnity.TJPlacement.CreatePlacement("MAIN_MENU");
                mainMenuPlacement.RequestContent();
            }
        }

        IEnumerator DoPlacement(string placementId)
        {
            TapjoyUnity.TJPlacement placement = TapjoyUnity.TJPlacement.CreatePlacement(placementId);

            placement.RequestContent();

            // Waits in one-second steps while content is available but not ready; if no content is
            // available, the loop ends at once and ShowContent is still called.
            while (placement.IsContentAvailable() && !placement.IsContentReady())
            {
                yield return new WaitForSeconds(1.0f);
            }

            placement.ShowContent();
        }

        /// <summary>
        /// Subscribed to a static event, so it runs when any placement's content becomes ready. The
        /// main menu reference is cleared after each call, whether or not it was shown.
        /// </summary>
        public void HandlePlacementContentReady(TapjoyUnity.TJPlacement placement)
        {
            if (mainMenuPlacement != null && mainMenuPlacement.IsContentReady())
            {
                mainMenuPlacement.ShowContent();
            }
            mainMenuPlacement = null;
        }
    }
}
