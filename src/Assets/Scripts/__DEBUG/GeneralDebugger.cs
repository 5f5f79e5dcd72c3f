/*
 * Debug hotkeys checked during OnGUI. Four touches or the H key turn console logging off through
 * DevConfig. Ten touches or the F key toggle between the main camera and any camera named
 * FPSCamera. Awake publishes the component as Instance.
 */
using UnityEngine;
using GA;

namespace GA
{
	public class GeneralDebugger: MonoBehaviour
	{
		public static GeneralDebugger Instance;
		
		private Camera mainCamera;
		
		void Awake() { Instance = this; }
		
		void Start () {

		}

		void OnGUI() {

			#region Touch Debugger
			
			if(Input.touchCount == 4 || Input.GetKeyDown(KeyCode.H))
			{
				DevConfig.Instance.UseConsoleLog = false;
			}
			
			if(Input.touchCount == 10 || Input.GetKeyDown(KeyCode.F))
			{
				// The camera is cached because Camera.main only finds enabled cameras, so the
				// reference is still needed to re-enable it after the swap disables it.
				if(mainCamera == null) mainCamera = Camera.main;
				if(mainCamera.enabled)
				{
					Camera[] cams = GameObject.FindObjectsOfType<Camera>();
					
					foreach(Camera cam in cams)
					{
						// Only a camera with exactly this name takes part; if none exists, the
						// main camera is left as it was.
						if(cam.name == "FPSCamera")
						{
							cam.enabled = true;
							mainCamera.enabled = false;
						}
					}
					
				}
				else
				{
					Camera[] cams = GameObject.FindObjectsOfType<Camera>();
					
					foreach(Camera cam in cams)
					{
						if(cam.name == "FPSCamera")
						{
							cam.enabled = false;
							mainCamera.enabled = true;
						}
					}
				}
			}
			
			#endregion

		}
	}
}
