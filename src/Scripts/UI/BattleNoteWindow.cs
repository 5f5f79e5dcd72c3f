/*
 * Shows a battle note in a DoozyUI element and types the message in three characters at a time, or
 * all at once when the typewriter effect is off. Update hides the note after timeDisplay seconds,
 * and SkipShowAll stops typing and shows the whole message. Instance refers to the most recently
 * awakened component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class BattleNoteWindow : MonoBehaviour {

    public static BattleNoteWindow Instance;

    public UIElement noteUI;
    public Text dialogueText;

    string dialogue;
    float timeTick;
    float timeDisplay = 10;
    bool displayed = false;
    int currentlyDisplayingText = 0;
    float typeSpeed = 0.01f;
    public bool enableTypewriterEffect = true;

    private void Awake() {
        Instance = this;
    }

    private void Update() {
        
        // The timer counts from the last ShowNote call. Once it passes 10 seconds, the note is
        // hidden and the count starts over.
        if(displayed) {
            timeTick += Time.deltaTime;
            
            if(timeTick > timeDisplay){
                noteUI.Hide(false);
                timeTick = 0;
            }
        }

    }

    public void ShowNote( string message ) {
        if(enableTypewriterEffect) {
            // Stopping by name ends a run started by name at the StartCoroutine below, so a new
            // note never interleaves with the previous one.
            StopCoroutine("AnimateText");

            noteUI.Show(false);
            dialogue = message;
            timeTick = 0;
            displayed = true;
           
            StartCoroutine("AnimateText");
        }
        else {
            noteUI.Show(false);
            dialogue = message;
            timeTick = 0;
            displayed = true;

            dialogueText.text = message;

        }
           
    }

    public void SkipShowAll() {
        // This stops every coroutine on this component, which here is the typing run.
        StopAllCoroutines();
        dialogueText.text = dialogue;
    }

    IEnumerator AnimateText() {
        // Each step reveals three more characters, clamped at the message length. A 7-character
        // message shows 0, 3, 6, then 7 characters.
        for(int i = 0; i < dialogue.Length + 1; ) {
            dialogueText.text = dialogue.Substring(0, i);
            yield return new WaitForSeconds(typeSpeed);
            i = Mathf.Min(i + 3, dialogue.Length);
        }
    }


}
