/*
 * Runs the tutorial dialogue box. It sets which speaker portrait shows, types localized or raw
 * text into the box, skipping over color tags, and moves on through PlayMaker. Pressed works in
 * two stages: the first tap while typing shows the full line, and the next tap broadcasts
 * "NextDialogue". Other methods hide the box, block the screen or make the portrait tappable.
 * Instance refers to the most recently awakened component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using DarkTonic.MasterAudio;

public class DialogueMenuUI : MonoBehaviour {

    public static DialogueMenuUI Instance;

    public Image speakerImage;
    public Image speakerImageRight;
    public Text dialogueText;

    string dialogue;

    public SpeakerDirection speakerDirection;

    public GameObject fullScreenBlocker;
    public CanvasGroup canvasGroup;

    public GameObject nextArrowImage;

    float timeTick;
    bool typing;

    Vector2 dialogueLeft = new Vector2(-180, -34);
    Vector2 dialogueRight = new Vector2(180, -34);

    float typeSpeed = 0.015F;


    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Only one portrait is active at a time: the left image for Left, and the right image for
    /// Right.
    /// </summary>
    public void ChangeDirection( SpeakerDirection dir ) {
        speakerDirection = dir;

        if(speakerDirection == SpeakerDirection.Left) {
            speakerImageRight.gameObject.SetActive(false);
            speakerImage.gameObject.SetActive(true);
        }
        else {
            speakerImageRight.gameObject.SetActive(true);
            speakerImage.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Switching from Left gives Right, and switching from anything else gives Left.
    /// </summary>
    public void SwitchDirection() {
        if(speakerDirection == SpeakerDirection.Left) {
            ChangeDirection(SpeakerDirection.Right);
        }
        else {
            ChangeDirection(SpeakerDirection.Left);
        }

    }

    public void CloseDialogue() {
        MasterAudio.PlaySoundAndForget("SFX_Button_Generic");
        UIManager.HideUiElement("Dialogue");

    }

    public void CloseDialogueWithoutSound() {
        UIManager.HideUiElement("Dialogue");
    }

    void BeginAnimation() {
        if(!typing) {
            timeTick = 0;
            StartCoroutine(AnimateText());
        }

    }

    IEnumerator AnimateText() {
        typing = true;
        // The next arrow stays hidden while typing and only reappears once the whole line is
        // shown.
        nextArrowImage.SetActive(false);

        bool tagBegin = false;

        for(int i = 0; i < dialogue.Length; i++) {

            // A "<" pauses typing until the eight characters before the current index read
            // "</color>". The whole colored span then appears at once instead of showing raw tag
            // text.
            if(dialogue.Substring(i, 1) == "<") {
                tagBegin = true;
            }

            if((i >= 8) && tagBegin && (dialogue.Substring(i-8, 8) == "</color>")) {
                tagBegin = false;
            }

            if(!tagBegin) {
                
                // Substring(0, i) leaves out character i. The assignment after the loop shows the
                // complete line.
                dialogueText.text = dialogue.Substring(0, i);
                yield return new WaitForSeconds(typeSpeed);
            }
           
        }

        typing = false;
        dialogueText.text = dialogue;
        nextArrowImage.SetActive(true);

    }

    /// <summary>
    /// While typing, a tap stops the run and shows the full line. When the line is complete, a tap
    /// broadcasts "NextDialogue" so the PlayMaker flow moves on.
    /// </summary>
    public void Pressed() {
        
        if(typing) {
            // Stopping by name only ends runs that were started by name, which is what
            // ChangeDialogueText does.
            StopCoroutine("AnimateText");
            typing = false;
            nextArrowImage.SetActive(true);
            dialogueText.text = dialogue;
        }
        else
            PlayMakerFSM.BroadcastEvent("NextDialogue");

    }
    
    public void ChangeDialogueText(string msg) {
        dialogue = msg;
        // The run is started by name so that Pressed can stop it by name.
        StartCoroutine("AnimateText");

    }

    public void ChangeDialogueTextLocalized(string localizeKey) {
        dialogue = I2.Loc.ScriptLocalization.Get(localizeKey);

        // A missing key is logged, and the key itself is typed so the box never shows empty text.
        if(string.IsNullOrEmpty(dialogue)) {
            Debug.Log("WARNING - Cannot find localization id: " + localizeKey);
            dialogue = localizeKey;
        }

        ChangeDialogueText(dialogue);
    }

    public void EnableFullScreenBlocker(bool enable) {
        fullScreenBlocker.SetActive(enable);
    }

    public void EnableTapOnTrainerToClose(bool enable) {
        // Turning on interactable and blocksRaycasts together lets the group's controls receive
        // taps. Turning both off makes taps pass through.
        canvasGroup.interactable = enable;
        canvasGroup.blocksRaycasts = enable;
    }


    private void Start() {
        // Every dialogue starts with the left portrait.
        ChangeDirection(SpeakerDirection.Left);
    }

    private void Update() {

    }



    public enum SpeakerDirection {
        Left,
        Right
    }

 


}
