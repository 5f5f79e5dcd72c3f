/*
 * Keeps at most two speech bubbles on screen. A new bubble pushes the current one up as secondary.
 * When two already exist, the oldest slides out and leaves the list first. Only the first bubble
 * spawned while the app runs shows the tap-to-close hint. Instance refers to the most recently
 * awakened window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SpeechBubblesWindow : MonoBehaviour {
    public static SpeechBubblesWindow Instance;

    public GameObject speechBubbleEntry;
    public Transform speechBubblesPanel;

    List<SpeechBubbleEntry> speechBubbles = new List<SpeechBubbleEntry>();
    int speechBubblesMax = 2;
    /// <summary>
    /// Static, so the hint is shown once across all windows and scene loads.
    /// </summary>
    static bool firstSpawn = true;

    private void Awake() {
        Instance = this;
    }

    public void SpawnSpeechBubble(string dialogueText) {

        // With one bubble present, it becomes secondary. With two present, the oldest is removed
        // and the second becomes secondary. Either way, the new bubble is added below.
        if(speechBubbles.Count > 0 && speechBubbles.Count < speechBubblesMax) {
            speechBubbles[speechBubbles.Count-1].TurnSecondary();
        }
        else if(speechBubbles.Count >= speechBubblesMax) {
            speechBubbles[0].HideAndDestroy();
            speechBubbles[1].TurnSecondary();
            // Removing the oldest at once keeps the count at most two after the Add. Its own hide
            // coroutine later calls Remove again, and List.Remove simply returns false when the
            // item is gone.
            RemoveBubbleFromQueue(speechBubbles[0]);
        }

        // The bubble is created as a child of the panel from the template object, then activated
        // and filled with its text.
        GameObject e = GameObject.Instantiate(speechBubbleEntry, speechBubblesPanel);
        e.SetActive(true);
        SpeechBubbleEntry g = e.GetComponent<SpeechBubbleEntry>();

        g.SetText(dialogueText);

        if(firstSpawn) {
            g.ShowTapToCloseText();
            firstSpawn = false;
        }

        speechBubbles.Add(g);
    }

    public void RemoveBubbleFromQueue(SpeechBubbleEntry entry) {

        speechBubbles.Remove(entry);

        for(int i = 0; i < speechBubbles.Count-1; i++) {
            if(speechBubbles[i] == null)
                speechBubbles[i] = speechBubbles[i + 1];
        }
    }

    public void CloseAllBubbles() {
        for(int i = 0; i < speechBubbles.Count; i++) {
            // Pressed only starts a one-second hide, and the entries leave the list later. The
            // indexes therefore stay stable during this loop.
            speechBubbles[i].Pressed();
        }
    }

}
