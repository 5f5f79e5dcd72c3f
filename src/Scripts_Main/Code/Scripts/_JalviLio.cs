/*
 * Persistent root object that holds the scene and overlay UI managers, the popup manager, the
 * effect pool, the UI camera, the canvas and the background objects, and exposes them through a
 * static accessor. The first instance to wake becomes the single instance and is kept across scene
 * loads. Any later instance destroys its own game object. Ready reports whether an instance has
 * been set. The other lifecycle methods only forward to the base class or do nothing.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using System;
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Core;
using Prirofen.Gamesparks.Modules.Bulletin;
using Prirofen.Gamesparks.Modules.League;
using Prirofen.JsonRpc;

namespace Prirofen.Framework
{
    public class JalviLio : MonoBase
    {
        /// <summary>
        /// Set by the first Awake and not cleared anywhere in this class, so Get keeps returning it
        /// once set.
        /// </summary>
        static JalviLio instance = null;
        public const string DEBUG_PREF = "DEBUG_PREF";

        [SerializeField]
        UiManager uiScene;
        /// <summary>
        /// Each UiManager keeps its own back stack, so the scene and overlay layers navigate
        /// separately.
        /// </summary>
        [SerializeField]
        UiManager uiOverlay;
        [SerializeField]
        RectTransform uiEffects;
        [SerializeField]
        Image bgImage;
        [SerializeField]
        GameObject skyboxUI;

        /// <summary>
        /// Its IsBlocking state is what stops Escape from driving UiManager's Back while popups are
        /// open.
        /// </summary>
        [SerializeField]
        PopupManager popupManager;

        [SerializeField]
        ObjectPool effectPool;

        [SerializeField]
        Camera uiCamera;

        [SerializeField]
        Canvas mainCanvas;
        [SerializeField]
        RectTransform Canvas;

        public DateTime BuildDate { get; private set; }
        public string BuildDateText { get; private set; }
        public static bool Ready { get { return instance != null; } }
        public static JalviLio Get { get { return instance; } }
        public UiManager UiScene { get { return uiScene; } }
        public UiManager UiOverlay { get { return uiOverlay; } }
        public RectTransform UiEffects { get { return uiEffects; } }
        public Image BgImage { get { return bgImage; } }
        public GameObject SkyboxUI { get { return skyboxUI; } }

        public PopupManager Popup { get { return popupManager; } }
        public ObjectPool EffectPool { get { return effectPool; } }
        public Camera UiCamera { get { return uiCamera; } }
        public Canvas MainCanvas { get { return mainCanvas; } }

        public int CurrentTutorialStage;
        void OnGUI()
        {
        }


        protected override void Awake()
        {
            base.Awake();

            if (instance == null)
            {
                DontDestroyOnLoad(gameObject);
                instance = this;
            }
            else
            {
                // A duplicate, such as one in a scene loaded again, removes itself so the first
                // instance keeps its references.
                DestroyObject(gameObject);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void Start()
        {
            base.Start();
        }

        void OnApplicationPause(bool pauseStatus)
        {
        }

        void Update()
        {
            if (Input.GetKey(KeyCode.Escape))
            {

            }
        }
    }
}
