/*
 * Keeps the main menu background in step with the player's free_for_all prestige rank. The rank
 * maps to an arena index, whose prefab is loaded from Resources, parented here and stretched to
 * fill this object, replacing the previous background. It reloads at Start and on every prestige
 * wallet update, but skips the work when the arena is unchanged and a background exists.
 * ProcessDoozyEvent pauses or resumes the background's Animators when an event name appears in
 * hideEvents or showEvents.
 */
using System;
using UnityEngine;
using GA;
using GA.Modules.Prestige;

public class BGVisualChanger : MonoBehaviour {

    const string PATH_BASE         = "MainMenuBG/MainMenu_BG_";
    const string PATH_DEFAULT      = "MainMenuBG/MainMenu_BG_1";

    private bool isVisible;
    private int currentArenaIndex;
    private GameObject spawnedBG;
    private Animator[] animators;


    /// <summary>
    /// Event names compared against the eventName passed to ProcessDoozyEvent; hideEvents pauses
    /// the animators and showEvents resumes them.
    /// </summary>
    public string[] hideEvents;
    public string[] showEvents;

    void Start() {

        isVisible           = true;
        currentArenaIndex   = -1; // We don't have an arena yet
        // The static callback is removed again in OnDestroy, so it does not call into a destroyed
        // object.
        PrestigeWalletModule.updateCallback += OnPrestigeUpdated;

        SpawnBackgroundPrefab();
    }


    void OnDestroy() {
        PrestigeWalletModule.updateCallback -= OnPrestigeUpdated;
    }


    void OnPrestigeUpdated() {
        SpawnBackgroundPrefab();
    }

    void SpawnBackgroundPrefab() {

        int playerRank   = PlayerCloud.GetPrestigeCurrentRank( "free_for_all" );
        int requestArena = ArenaByDivision.GetData( playerRank );

        // Only process if we have a new arena or if we don't have a BG
        if ( requestArena != currentArenaIndex || spawnedBG == null ) {

            if ( spawnedBG != null ) {
                // The old background is destroyed before its replacement is loaded, so only one is
                // ever parented here.
                Destroy( spawnedBG );
            }

            currentArenaIndex                   = requestArena;
            // Arena index 3 loads MainMenuBG/MainMenu_BG_3.
            UnityEngine.Object bgPrefab         = Resources.Load( PATH_BASE + requestArena );
            // Just in case you loaded a new arena that doesn't have the BG prefab (closed alpha)
            if ( bgPrefab == null ) {
                bgPrefab = Resources.Load( PATH_DEFAULT );
            }
            spawnedBG                           = Instantiate( bgPrefab ) as GameObject;

            // Zero offsets make the background's edges sit on its anchors inside this object, and
            // unit scale undoes any scale carried over from the prefab.
            RectTransform rt = spawnedBG.GetComponent<RectTransform>();
            rt.parent               = this.transform;
            rt.anchoredPosition3D   = Vector3.zero;
            rt.localScale           = Vector3.one;
            rt.offsetMin            = Vector2.zero;
            rt.offsetMax            = Vector2.zero;

            // Cached for ProcessDoozyEvent and refreshed each time a new prefab spawns.
            animators = rt.GetComponentsInChildren<Animator>();
        }
    }

    /// <summary>
    /// isVisible turns this into a toggle: while visible only hideEvents are checked, and while
    /// hidden only showEvents are. Nothing happens before a background has spawned, and disabled
    /// Animators freeze until they are enabled again.
    /// </summary>
    public void ProcessDoozyEvent(string eventName) {

        if ( animators == null )
            return;

        if ( isVisible ) {

            if ( Array.Exists( hideEvents, s => { return s == eventName; } ) ) {
                for ( int i = 0; i < animators.Length; ++i ) {
                    if ( animators[i] != null ) {
                        animators[i].enabled = false;
                    }
                }
                isVisible = false;
            }
        }
        else {
            if ( Array.Exists( showEvents, s => { return s == eventName; } ) ) {
                for ( int i = 0; i < animators.Length; ++i ) {
                    if ( animators[i] != null ) {
                        animators[i].enabled = true;
                    }
                }
                isVisible = true;
            }
        }
    }
}
