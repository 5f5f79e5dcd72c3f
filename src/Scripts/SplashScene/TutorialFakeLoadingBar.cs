/*
 * Fills a fake tutorial loading bar over roughly secsToLoad seconds and then swaps the bar and its
 * border for a continue button. Callers can refill it with RestartLoadingBar or
 * StartAndSetLoadingTime.
 */
using UnityEngine.UI;
using UnityEngine;
public class TutorialFakeLoadingBar : MonoBehaviour {

    public GameObject continueButton;
    public Slider loadingBar;
    public GameObject loadingBarBorder;

    float progress = 0;
    public float secsToLoad = 6;

	void Start () {
		
	}
	
	void Update () {

        if(progress < 1) {
            // Random.Range with integers excludes the maximum, so 90 of the 100 values advance the
            // bar. Filling takes about secsToLoad / 0.9 seconds, about 6.7 s for 6.
            int prob = Random.Range(0, 100);
            if(prob < 90) {
                // A secsToLoad of 0 makes the step infinite, and Min clamps it to 1, so the bar
                // fills on the first advancing frame.
                progress += Time.deltaTime / secsToLoad;
                progress = Mathf.Min(progress, 1);
                loadingBar.value = progress;
            }

            // After this swap, progress stays at 1 and Update does nothing until RestartLoadingBar
            // resets it.
            if(progress >= 1) {
                loadingBar.gameObject.SetActive(false);
                loadingBarBorder.SetActive(false);
                continueButton.SetActive(true);
            }

        }

    }

    public void RestartLoadingBar() {
        progress = 0;

        loadingBar.gameObject.SetActive(true);
        loadingBarBorder.SetActive(true);
        continueButton.SetActive(false);

        loadingBar.value = progress;
    }

    /// <summary>
    /// Sets the new duration before restarting, so the refill uses it.
    /// </summary>
    public void StartAndSetLoadingTime(int time) {
        secsToLoad = time;
        RestartLoadingBar();
    }

}
