/*
 * Holds the splash screen for delayTimer seconds, which Space skips, and then waits for the login
 * to finish. It picks the tutorial scene or the normal next scene and loads it asynchronously.
 * Load progress is reported to SceneLoadingProgressCallback, which SplashLoading sets, before the
 * scene is activated.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;

public class SplashFlow : MonoBehaviour {

	public LoginProcess loginProcess;

	public bool done;
	private float timer;
	/// <summary>
	/// This is the countdown in seconds before a scene can load.
	/// </summary>
	public float delayTimer = 6f; // 6 seconds duration

    public GA.SplashLoading splashLoading;

	private string nextSceneName = string.Empty;
	AsyncOperation asyncOperation;
    private bool loading;
    private bool isLoadingDone;

    /// <summary>
    /// This receives the raw async progress each frame while loading, and then 1 just before
    /// activation.
    /// </summary>
    public System.Action<float> SceneLoadingProgressCallback;

	void Start () {
        timer = delayTimer;
		// This is the default target. Update may replace it with the tutorial scene.
		nextSceneName = loginProcess.nextScene.ToString();
        loading = false;
        isLoadingDone = false;
    }
	
	void Update () {
	    if(Input.GetKeyDown(KeyCode.Space)) {
            timer = 0;
	    }

		if (timer > 0) {
			timer -= Time.deltaTime;
		} else {
            if (loginProcess.done) {
                // PlayerPrefs.GetInt returns 0 when the key is missing, so a fresh install reads
                // state 0.
                int tutorialState = PlayerPrefs.GetInt( "pref_tutorial_state" );

                bool displayNameNull = string.IsNullOrEmpty( GSAccount.GetDisplayName() );

                // The tutorial loads when there is no display name and the tutorial is enabled, or
                // when the state is 2, and only if the state is 0 or 2. For example, a state of 1
                // with no display name keeps the normal next scene.
                if( (displayNameNull && loginProcess.enableTutorial) || tutorialState == 2 ) {

                    if( tutorialState == 0 || tutorialState == 2 ) {//  There's no partial tutorial progress in data
                        nextSceneName = loginProcess.tutorialScene.ToString();
                    }
                }
                
                // Update runs every frame, so this flag makes sure the load coroutine starts only
                // once.
                if( !loading ) {
                    loading = true;
                    StartCoroutine( LoadScene( nextSceneName ) );
                }
			}
		}

	}

    /// <summary>
    /// 리소스 불러오는 코루틴 함수
    /// </summary>
    /// <param name="SceneName"></param>
    /// <returns></returns>
    IEnumerator LoadScene( string SceneName ) {
        asyncOperation = SceneManager.LoadSceneAsync( nextSceneName );
        // Holding activation makes Unity's async load stop at 0.9 progress. That leaves time to
        // report progress and finish the bar before switching scenes.
        asyncOperation.allowSceneActivation = false;

        if(!isLoadingDone)
        {
            isLoadingDone = true;
            // Progress from 0 up to just under 0.9 is passed through each frame. SplashLoading
            // clamps it into its final slice.
            while (asyncOperation.progress < 0.9f)
            {
                if(SceneLoadingProgressCallback != null)
                    SceneLoadingProgressCallback(asyncOperation.progress);
                yield return null;
            }

            if(SceneLoadingProgressCallback != null)
                SceneLoadingProgressCallback(1f);

            asyncOperation.allowSceneActivation = true;
        }
    }
}
