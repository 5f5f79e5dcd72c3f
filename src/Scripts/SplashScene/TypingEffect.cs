/*
 * Types a localized line into a Text one character at a time. Colored spans are revealed whole
 * rather than typed tag by tag. If localization returns nothing, the key itself is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TypingEffect : MonoBehaviour
{

    public Text dialogueText;
    public string locId;

    string dialogue;

    float timeTick;
    bool typing;

    float typeSpeed = 0.01f;

    public void BeginAnimation()
    {
        // While a run is typing, further calls are ignored. This keeps two coroutines from writing
        // the same text.
        if(!typing)
        {
            dialogue = I2.Loc.ScriptLocalization.Get(locId);

            if(string.IsNullOrEmpty(dialogue))
            {
                dialogue = locId;
            }

            timeTick = 0;
            StartCoroutine(AnimateText());
        }

    }

    IEnumerator AnimateText()
    {
        typing = true;

        bool tagBegin = false;

        for(int i = 0; i < dialogue.Length; i++)
        {
            // Once a "<" appears, typing pauses until the eight characters before the current
            // index read "</color>". For "Hi <color=red>Go</color>!", typing pauses at index 3 and
            // resumes at index 24, showing everything up to the closing tag at once.
            if(dialogue.Substring(i, 1) == "<")
            {
                tagBegin = true;
            }

            if((i >= 8) && tagBegin && (dialogue.Substring(i - 8, 8) == "</color>"))
            {
                tagBegin = false;
            }

            if(!tagBegin)
            {
                // Substring(0, i) leaves out character i. The final assignment after the loop
                // shows the last character, or the whole text if a tag never closed.
                dialogueText.text = dialogue.Substring(0, i);
                yield return new WaitForSeconds(typeSpeed);
            }
        }

        typing = false;
        dialogueText.text = dialogue;
    }
}
