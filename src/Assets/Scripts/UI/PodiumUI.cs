/*
 * Runs the end-of-match podium. After a two-second delay it fills one PodiumPosition per player
 * from the battle manager's sorted results, plays a win or lose stinger, labels the button
 * according to whether the local player has a reward, and shows the podium element. Clicking the
 * button closes the podium; when the out-animation finishes, OnClose invokes OnPressed, which
 * SetButton points at the switch to the reward scene. In the Tutorial scene, data building, the
 * OnPressed call and the fan point subscription are skipped, and TutorialDisplayScore builds the
 * results from the on-screen fan point panels instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GA.Network;
using GA.Rest;
using GA.DataStructures;
using System.Linq;
using RequestTypes = GA.Rest.MetaAPIRequest.RequestTypes;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using I2.Loc;

namespace GA
{

    public class PodiumUI : IBattleSceneUI
    {
        public override void Init()
        {
        }

        public delegate void ButtonPressedEvent();
        public event ButtonPressedEvent OnPressed;
        public enum eButtonType
        {
            kCountine = 0,
            kOK = 1,
        }

        private struct I2LocStringKey
        {
            /// <summary>
            /// Keys are joined as prefix plus key, for example "podium/continue_button".
            /// </summary>
            public const string kPrefixKey = "podium/";
            public const string kContinueButtonKey = "continue_button";
            public const string kOkButtonKey = "ok_button";
        }

        public string PodiumAnimationEnter = "anim_PodiumEnter";
        public string PodiumAnimationExit = "anim_PodiumExit";
        /// <summary>
        /// Holds the latest ordering sent by the fan point logic's sorted event.
        /// </summary>
        IOrderedEnumerable<KeyValuePair<int, FanPointData>> sortedFanpoints;

        public GameObject PodiumPanel;
        [SerializeField]
        private DoozyUI.UIElement UiElement;
        public Text ButtonText;
        /// <summary>
        /// One slot per podium place, indexed by finishing position.
        /// </summary>
        public PodiumPosition[] players;
        public Animator PodiumAnimator;

        public override void Open()
        {
            StartCoroutine(this._OpenSequence(2f));
        }

        IEnumerator _OpenSequence(float delay)
        {
            yield return new WaitForSeconds(delay);
            ShowPodium(true);
            SetButton();
        }

        /// <summary>
        /// Runs when DoozyUI finishes the element's in-animations, wired up in Start.
        /// </summary>
        public override void OnOpen()
        {
            PodiumAnimator.Play(PodiumAnimationEnter);
        }

        public override void Close()
        {
            ShowPodium(false);
            PodiumAnimator.Play(PodiumAnimationExit);
            
        }

        public override void OnClose()
        {
            Debug.Log("OnClose PODIUM");
            // Outside the tutorial, OnPressed must already have been assigned by SetButton, which
            // Open's sequence does before the podium can close.
            if(SceneManager.GetActiveScene().name != "Tutorial") {
                OnPressed();
            }
        }

        public void DisplayPlayer(int pos, PlayerResult result)
        {
            // pos must be a valid index into players.
            this.players[pos].SetStats(result);
            this.players[pos].gameObject.SetActive(true);
        }

        private void ShowPodium(bool show)
        {
            if(show)
            {
                // get data FIRST before going to reward scene.
                if (SceneManager.GetActiveScene().name != "Tutorial")
                {
                    BuildData();
                    SetButton();
                }
                BattleSceneManager.Instance.PodiumScreenShow = true;
                DarkTonic.MasterAudio.MasterAudio.RemoveSoundGroup("SFX_Crystal_Spawn");
                this.MatchEndSound();
                DoozyUI.UIManager.ShowUiElement("PodiumScreen");
            }
            else
            {
                DoozyUI.UIManager.HideUiElement("PodiumScreen");
            }
        }

        void MatchEndSound()
        {
            // The whole stinger sequence is skipped unless the music setting is "on".
            if (PlayerPrefs.GetString("setting_music").Equals("on"))
            {
                StartCoroutine(this._MatchEndSound());
            }
        }

        IEnumerator _MatchEndSound()
        {
            int localPlayerID = PhotonNetwork.Instance.LocalPlayer.ID;

            // The win stinger plays only when the local player's ID equals kingID; each stinger is
            // waited on in full, then half a second more, before the interstitial plays at the
            // arena listener's position.
            if(BattleSceneManager.Instance.kingID == localPlayerID)
            {
                yield return MasterAudio.PlaySoundAndWaitUntilFinished("SFX_Stinger_Win");
            }
            else
            {
                yield return MasterAudio.PlaySoundAndWaitUntilFinished("SFX_Stinger_Lose");
            }

            yield return new WaitForSeconds(0.5f);

            MasterAudio.PlaySound3DAtVector3AndForget("SFX_Interstial_MatchEnd",
                                                     ArenaAudioListener.Instance.transform.position);
            yield break;
        }

		void Awake()
        {

        }

        void Start()
        {
            if(UiElement != null)
            {
                UiElement.onInAnimationsFinish.AddListener(OnOpen);
                UiElement.onOutAnimationsFinish.AddListener(OnClose);
            }

            // Every position starts hidden, and DisplayPlayer reveals only those that receive a
            // result.
            for (int i = 0; i < this.players.Length; i++) this.players[i].gameObject.SetActive(false);

            if (SceneManager.GetActiveScene().name != "Tutorial") FanPointsLogic.FindInScene().SortedFanPoint += OnFanPointSorted;
            
        }

        void OnFanPointSorted(object sender, EventSortedFanpoint data)
        {
            this.sortedFanpoints = data.eventData;
        }

        void BuildData()
        {
            int index = 0;
            // Results are placed in the order of the sorted list, so the list must not hold more
            // entries than players has slots.
            foreach (var player in BattleSceneManager.Instance.GetResultSortedList())
            {
                this.DisplayPlayer(index, player);
                index++;
            }
        }

        public void TutorialDisplayScore(int players = 4)
        {
            ResetPodiumUI();
            int index = 0;
            // Panels are ordered by the number in their fan point text, highest first; float.Parse
            // throws if any text is not a number.
            foreach (var player in UIFanPoints.Instance.panels.OrderByDescending(x => float.Parse(x.Value.fanpoint.text)))
            {
                // tutorial version doesnt pass GAPlayer player
                // it passes for each fanPointPanel the score
                PlayerResult result = new PlayerResult();
                result.playerName = player.Value.playerNameText.text;
                float tmpScore = -1;
                float.TryParse(player.Value.fanpoint.text,out tmpScore);
                result.score = (int) Mathf.CeilToInt(tmpScore);
                // The local player is recognised by name: the literal "You" or "Player", or the
                // localized tutorial podium name.
                if(result.playerName == "You" || result.playerName == "Player" || result.playerName == ScriptLocalization.Get("tutorial/podium_player"))
                {
                    result.isPlayer = true;
                }
                else
                {
                    result.isPlayer = false;
                }
                if (result.isPlayer)
                {
                    bool repeat = false;
                    // Index 0 or 1 plays the win stinger and any later index plays the lose
                    // stinger; with four players, index 2 or more also repeats the battle, so
                    // fourth place gives a lose stinger and RepeatBattle.
                    if (players == 4 && index >= 2)
                    {
                        repeat = true;
                    }
                    result.prestige = TutorialManager.Instance.playerFakePrestige;
                    result.prestigeChange = 0;
                    print("PLAY STINGER!");
                    if (index < 2)
                    {
                        MasterAudio.PlaySoundAndForget("SFX_Stinger_Win");
                    }
                    else
                    {
                        MasterAudio.PlaySoundAndForget("SFX_Stinger_Lose");
                    }
                    if (repeat)
                    {
                        TutorialManager.Instance.RepeatBattle();
                    }
                }
                else
                {
                    // Bots get a random prestige from 30 to 89, since the integer Range excludes
                    // its upper bound.
                    result.prestige = UnityEngine.Random.Range(30, 90);
                    result.prestigeChange = 0;
                    // battleId 1 to 3 follows the localized bot name, and unmatched names keep the
                    // default.
                    if (result.playerName == ScriptLocalization.Get("tutorial/podium_name0"))
                    {
                        result.battleId = 1;
                    }
                    else if (result.playerName == ScriptLocalization.Get("tutorial/podium_name1"))
                    {
                        result.battleId = 2;
                    }
                    else if (result.playerName == ScriptLocalization.Get("tutorial/podium_name2"))
                    {
                        result.battleId = 3;
                    }
                }


                // Only the first players entries are displayed, but later results are still
                // processed, so the stinger and repeat rules apply even when the player's slot is
                // not shown.
                if (players > index)
                    DisplayPlayer(index, result);
                index++;
            }
            // Restarts the entry animation from its beginning on layer 0.
            PodiumAnimator.Play(PodiumAnimationEnter,0,0);
        }

        public void ResetPodiumUI()
        {
            for (int i = 0; i < this.players.Length; i++) this.players[i].gameObject.SetActive(false);
        }
       
        public void SetButton()
        {
            GAPlayer player = PhotonNetwork.Instance.LocalPlayer;



            // Both branches wire OnPressed to OnContinueButton; HasReward only switches the label
            // between the continue and ok texts.
            if (player.HasReward)
            {
                string locKey = string.Format("{0}{1}", I2LocStringKey.kPrefixKey, I2LocStringKey.kContinueButtonKey);
                string translatedText = ScriptLocalization.Get(locKey);

                this.ButtonText.text = translatedText.ToUpper();
                OnPressed = OnContinueButton;
            }
            else
            {
                string locKey = string.Format("{0}{1}", I2LocStringKey.kPrefixKey, I2LocStringKey.kOkButtonKey);
                string translatedText = ScriptLocalization.Get(locKey);

                this.ButtonText.text = translatedText.ToUpper();
                OnPressed = OnContinueButton;
            }
        }

        void OnOkButton()
        {
            Debug.Log("OnOkButton");
            
            // no reward so disconnect right away and go to main menu
            PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kNone);
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        }

        void OnContinueButton()
        {
            Debug.Log("OnOkButton");
            BattleSceneManager.Instance.SetScene(new RewardScene());
        }
        #region Click Events

        public void onClickedContinueButton()
        {

            // In the Tutorial scene the button raises the PodiumContinue event for PlayMaker;
            // elsewhere Close starts the out-animation, whose end calls OnClose.
            if (SceneManager.GetActiveScene().name == "Tutorial")
            {
                PlayMakerFSM.BroadcastEvent("PodiumContinue");
            }
            else
            {
                Close();
            }
        }

        #endregion
    }
}
