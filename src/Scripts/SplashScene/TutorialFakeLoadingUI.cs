/*
 * Fakes a tutorial loading bar and cycles three tip pages. BeginLoadingBar resets the bar and
 * starts filling it. Update then advances it on random frames and, once it is full, stops and
 * broadcasts "LoadingComplete" to PlayMaker FSMs. StartAnimatingSecondTips runs an endless page
 * loop until StopAnimatingSecondTips stops it. Instance refers to the most recently awakened
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class TutorialFakeLoadingUI : MonoBehaviour {

    public static TutorialFakeLoadingUI Instance;

    float progress = 0;
    public Slider loadingBar;
    /// <summary>
    /// Only true between BeginLoadingBar and the frame the bar fills. That makes "LoadingComplete"
    /// broadcast once per fill.
    /// </summary>
    bool filling = false;
    
    float approxSecondsToLoad = 8;

    public GameObject secondTipPage1;
    public GameObject secondTipPage2;
    public GameObject secondTipPage3;

    public GameObject secondTipBlocker1;
    public GameObject secondTipBlocker2;
    public GameObject secondTipBlocker3;

    private void Awake() {
        Instance = this;
    }

    void Update () {

        if(filling) {
            int prob = Random.Range(0, 100);
            // Values 71 to 99 advance the bar, which is 29 of 100, so about 29% of frames move it.
            // At 8 seconds per fill that is roughly 8 / 0.29, about 27.6 s.
            if(prob > 70) {
                progress += Time.deltaTime / approxSecondsToLoad;
                progress = Mathf.Min(progress, 1);
                loadingBar.value = progress;

                if(progress >= 1) {
                    filling = false;
                    PlayMakerFSM.BroadcastEvent("LoadingComplete");
                }
            }
        }
    }

    public void ResetLoadingBar() {
        progress = 0;
        loadingBar.value = progress;
        filling = false;
    }

    public void BeginLoadingBar(float secs = 8) {
        ResetLoadingBar();
        filling = true;
    }

    public void StartAnimatingSecondTips() {
        StartCoroutine(_StartAnimatingSecondTip());
    }

    public void StopAnimatingSecondTips() {
        // This stops every coroutine on this component, which here is the tip loop.
        StopAllCoroutines();
    }

    /// <summary>
    /// Shows one page every 3 seconds, in the order 1, 2, 3, and then repeats. The blocker with the
    /// same number as the visible page is off, and the other two are on.
    /// </summary>
    IEnumerator _StartAnimatingSecondTip() {

        while(true) {
            secondTipPage1.SetActive(true);
            secondTipPage2.SetActive(false);
            secondTipPage3.SetActive(false);

            secondTipBlocker1.SetActive(false);
            secondTipBlocker2.SetActive(true);
            secondTipBlocker3.SetActive(true);

            yield return new WaitForSeconds(3);

            secondTipPage1.SetActive(false);
            secondTipPage2.SetActive(true);
            secondTipPage3.SetActive(false);

            secondTipBlocker1.SetActive(true);
            secondTipBlocker2.SetActive(false);
            secondTipBlocker3.SetActive(true);

            yield return new WaitForSeconds(3);

            secondTipPage1.SetActive(false);
            secondTipPage2.SetActive(false);
            secondTipPage3.SetActive(true);

            secondTipBlocker1.SetActive(true);
            secondTipBlocker2.SetActive(true);
            secondTipBlocker3.SetActive(false);
            yield return new WaitForSeconds(3);
        }

    }
}
