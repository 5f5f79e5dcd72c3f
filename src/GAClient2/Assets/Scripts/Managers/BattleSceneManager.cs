/*
 * Per-match MonoBehaviour that owns the current IScene and drives it every frame. If the client is
 * disconnected, Start shows a popup and does nothing else. Otherwise Start marks the battle
 * started, saves room info for rejoin, sets up buff pickups, the battle id list and podium
 * results, and enters ReadyScene. SetScene exits the old scene before initialising the next. Each
 * Update ticks that scene and then recomputes kingID, the player with the highest fan point total.
 * Other classes reach battle ids, podium results, the joystick and pickup buffs through Instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using DarkTonic.MasterAudio;
using DoozyUI;
using ExitGames.Client.Photon.LoadBalancing;
using GA.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace GA
{
    public class BattleSceneManager : MonoBehaviour
    {
        private static BattleSceneManager instance;
        public BuffPickupsManager buffPickupsManager;
        private IScene curScene;
        public GameObject Joystick;
        /// <summary>
        /// Pairs of (player ID, battle ID). Created empty in Start with capacity equal to the
        /// room's max players, then filled by BattleScene.AssignPlayers.
        /// </summary>
        public List<KeyValuePair<int, int>> BattleIds;
        public bool PodiumScreenShow;

        /// <summary>
        /// Scratch map from player ID to fan points, cleared and rebuilt on every UpdateKingID
        /// call.
        /// </summary>
        private Dictionary<int, float> fanPointDic;
        private PodiumResultDatas podiumResultDatas;
        public bool CountDownFinished;
        public bool matchTimerFinished;
        /// <summary>
        /// Player ID holding the top fan points, or -1 while no player has more than zero.
        /// </summary>
        public int kingID;

        /// <summary>
        /// Searches for the manager only when the active scene is the configured battle scene or
        /// Tutorial, and throws there if none exists. In any other scene it returns the cached
        /// field, which may be null.
        /// </summary>
        public static BattleSceneManager Instance
        {
            get
            {
                if (SceneManager.GetActiveScene().name == MonoSingleton<GameManager>.Get.globalSettings.match.battleScene)
                {
                    if (instance == null)
                    {
                        instance = FindObjectOfType(typeof (BattleSceneManager)) as BattleSceneManager;
                    }

                    if (instance == null)
                    {
                        throw new MissingReferenceException("BattleSceneManager");
                    }
                }
                else if (SceneManager.GetActiveScene().name == "Tutorial")
                {
                    if (instance == null)
                    {
                        instance = FindObjectOfType(typeof(BattleSceneManager)) as BattleSceneManager;
                    }

                    if (instance == null)
                    {
                        throw new MissingReferenceException("BattleSceneManager");
                    }
                }

                return instance;
            }
        }

        public bool MatchTimerFinished
        {
            get
            {
                return this.matchTimerFinished;
            }

            // Setting true plays the end sound and mutes the mount bus. Setting false only stores
            // the flag and leaves the bus muted.
            set
            {
                this.matchTimerFinished = value;
                if (value == true) {
                    MasterAudio.PlaySoundAndForget("SFX_Battle_End");
                    MasterAudio.MuteBus("[MOUNT]");
                }
            }
        }

        public string GetCurrentSceneName
        {
            get
            {
                if (this.curScene != null)
                {
                    return this.curScene.Name;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        #region PodiumResultData 
        /// <summary>
        /// Every podium method below delegates to this object, so Start must have created it before
        /// any of them is called.
        /// </summary>
        private void InitPodiumResultDatas() {
            this.podiumResultDatas = new PodiumResultDatas();
        }

        public void AddPodiumResultData(PlayerResult result) {
            this.podiumResultDatas.AddData(result);
        }

        public void UpdatePodiumResultData(PlayerResult result) {
            this.podiumResultDatas.UpdateData(result);
        }

        public PlayerResult GetPlayerResultData(int peerId) {
            return this.podiumResultDatas.GetPlayerResult(peerId);
        }

        public IOrderedEnumerable<PlayerResult> GetResultSortedList() {
            return this.podiumResultDatas.GetSortedList();
        }
        #endregion

        /// <summary>
        /// Builds player ID to fan points from the room, finds the highest total, and sets kingID
        /// to the last enumerated player holding it. The search starts from 0 and uses &gt;=, so
        /// with ties the later entry wins. Example: {3: 10, 7: 25} gives kingID 7. If every total
        /// is 0 or below, the final check sets -1.
        /// </summary>
        public void UpdateKingID()
        {
            if (fanPointDic == null) {
                fanPointDic = new Dictionary<int, float>();
            }

            fanPointDic.Clear();

            if (PhotonNetwork.Instance == null) {
                return;
            }

            if (PhotonNetwork.Instance == null) return;

            if (PhotonNetwork.Instance.LocalRoom == null) return;

            if (PhotonNetwork.Instance.LocalRoom.Players == null) return;

            foreach(var kvp in PhotonNetwork.Instance.LocalRoom.Players) 
            {
                // A direct cast throws for a value of another type. A null entry passes the cast
                // and is then skipped.
                var gaPlayer = (GAPlayer)kvp.Value;
                if (gaPlayer != null) {
                    fanPointDic.Add(gaPlayer.ID, gaPlayer.fanpoint);
                }
            }

            float maxFanpoint = 0;
            foreach(var fanpoint in fanPointDic.Values)
            {
                if (fanpoint >= maxFanpoint)
                {
                    maxFanpoint = fanpoint;
                }
            }

            foreach (var fanPoint in fanPointDic)
            {
                if (fanPoint.Value == maxFanpoint)
                {
                    if (this.kingID != fanPoint.Key)
                        this.kingID = fanPoint.Key;
                }
            }

            // The loop above may have picked a player with 0 points. This resets that case to "no
            // king".
            if (maxFanpoint <= 0)
            {
                this.kingID = -1;
            }
        }

        private void Start()
        {
            // When offline at load, every setup step is skipped, so curScene stays null and Update
            // only recomputes the king.
            if (PhotonNetwork.Instance.State == ClientState.Disconnected)
            {
                DoozyUI.UIManager.ShowUiElement("Popup/DisconnectClose");
                return;
            }

            // ReJoinManager survives scene loads, so the room name and local player ID saved here
            // outlast this scene.
            PhotonNetwork.Instance.BattleStarted = true;
            ReJoinManager.Instance.SaveRoomInfo();

            this.InitManagers();
            DebugRoot.Instance.Init();
            DebugRoot.Instance.AddMonitor();
            var battleIdSize = PhotonNetwork.Instance.LocalRoom.MaxPlayers;
            this.BattleIds = new List<KeyValuePair<int, int>>(battleIdSize);

            InitPodiumResultDatas();
            // This call must come after BattleIds is created. ReadyScene's countdown handler
            // constructs a BattleScene, whose AssignPlayers adds to that list.
            this.SetScene(new ReadyScene());
            fanPointDic = new Dictionary<int, float>();

            #region Trace Player Info
            // Appends one entry per GAPlayer (nickname, account ID, prestige, mount count) with no
            // separator, then logs it as a single Battle trace line.
            var logBuilder = new StringBuilder();

            foreach (var kvp in PhotonNetwork.Instance.LocalRoom.Players)
            {
                var gaPlayer = kvp.Value as GAPlayer;
                if (gaPlayer != null) {
                    logBuilder.AppendFormat("Name: {0}, Id: {1} , Prestige {2}, Mount Number: {3}", gaPlayer.NickName, gaPlayer.AccountId, gaPlayer.Prestige, gaPlayer.mountList.Count);
                }
            }

            GA.Trace.Instance.Log(traceType.kInformation, "Battle", logBuilder.ToString());
            #endregion
        }

        /// <summary>
        /// The king is recomputed every frame, even when no scene is set.
        /// </summary>
        private void Update()
        {
            if (this.curScene != null) {
                this.curScene.Update();
            }

            UpdateKingID();
        }

        #region Init
        private void InitManagers()
        {
            this.buffPickupsManager = FindObjectOfType(typeof(BuffPickupsManager)) as BuffPickupsManager;
            // Expects a BuffPickupsManager in the scene. If none is found, the field is null and
            // this Init call throws.
            this.buffPickupsManager.Init(0);
        }

        #endregion

        /// <summary>
        /// The old scene exits before the new one initialises, and the new one becomes current only
        /// after its Init returns. The first call has no old scene to exit.
        /// </summary>
        public void SetScene(IScene scene)
        {
            if (curScene != null)
                curScene.Exit();

            scene.Init();
            curScene = scene;
            Debug.Log("SetScene : " + curScene.Name);
        }

        public GameObject GetJoystickGameObject()
        {
            if (Joystick == null)
                Debug.LogError("You should attach Joystick object to battle scene manager!!");
            return Joystick;
        }

        /// <summary>
        /// Returns the peer's battle id, or 0 for an unknown peer, because Find yields a default
        /// (0, 0) pair. Returns -1 only when the list was never created.
        /// </summary>
        public int GetBattleIdByPeerId(int peerId)
        {
            if (BattleIds != null)
            {
                return BattleSceneManager.Instance.BattleIds.Find(x => x.Key == peerId).Value;
            }

            Debug.Log("GetBattleIdByPeerId: BattleIds is null");
            return -1;
        }

        /// <summary>
        /// Hands the buff to the room player with that peer ID. An ID that does not resolve to a
        /// GAPlayer only logs a warning.
        /// </summary>
        public void ApplyPickupBuff(int peerId, int buffId)
        {
            var gaPlayer = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;

            if (gaPlayer != null)
            {
                gaPlayer.ApplyPickupBuff(buffId);
            }
            else
            {
                Debug.LogWarning("Invalid Player ID : " + peerId);
            }
        }
    }
}
