/*
 * Animates one speech bubble with DOTween. The bubble slides in when it starts and shrinks and
 * rises when it becomes secondary. It slides out, destroys itself and leaves SpeechBubblesWindow's
 * list when pressed, or on its own after 10 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class SpeechBubbleEntry : MonoBehaviour {

    public Text bubbleText;
    public GameObject tapToCloseText;

    RectTransform rect;

    bool secondaryBubble = false;
    float timerHide = 0;
    /// <summary>
    /// Set by the first Pressed, whether from a tap or the 10 s timer. It stops the timer from
    /// triggering a second hide.
    /// </summary>
    bool hidingTime = false;

    float upwardMovement = 265;

    private void Start() {
        rect = GetComponent<RectTransform>();
        // Slides the bubble in to x = 55 over half a second.
        rect.DOAnchorPosX(55, 0.5f);
    }

    private void Update() {

        timerHide += Time.deltaTime;

        if(timerHide >= 10 && !hidingTime) {
            Pressed();
            hidingTime = true;
        }

    }

    public void SetText(string text) {
        bubbleText.text = text;
    }

    public void ShowTapToCloseText() {
        tapToCloseText.SetActive(true);
    }

    public void TurnSecondary() {
        secondaryBubble = true;
        rect.DOScale(Vector3.one * 0.8f, 0.5f);
        // The bubble rises 265 units from its current y position while shrinking to 80%. This
        // makes room for the new bubble below it.
        rect.DOAnchorPosY(rect.anchoredPosition.y + upwardMovement, 0.5f);
    }

    IEnumerator PlayHideAnimation() {
        rect.DOAnchorPosX(-1000, 0.5f);
        yield return new WaitForSeconds(1);
        // Destroy takes effect at the end of the frame, so the removal below still runs in this
        // step.
        Destroy(gameObject);
        SpeechBubblesWindow.Instance.RemoveBubbleFromQueue(this);
    }

    public void Pressed() {
        HideAndDestroy();
        MasterAudio.PlaySoundAndForget("SFX_Button_Generic");
        hidingTime = true;
    }

    public void HideAndDestroy() {
        StartCoroutine("PlayHideAnimation");
    }

}
