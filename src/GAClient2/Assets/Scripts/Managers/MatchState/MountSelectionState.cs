/*
 * Match state for picking a mount and spawning it. Initialize opens the mount menu, and the menu's
 * spawn button calls FinishedSelection. FinishedSelection stores the mount id, spawns the mount
 * locally at the local player's battle-id spawn point with its level from cloud data, sends a
 * spawn request, and closes the menu. Server spawn notifications go through ReadNotiMatchInfo into
 * the same SpawnMount path, which also updates the fan point board. In respawn mode it creates a
 * nested InBattleState, which Update ticks until Terminate clears it.
 */
using System.Collections.Generic;
using GA.Db;
using GA.Network;
using UnityEngine;
using CALVONOR;

namespace GA
{
    public class MountSelectionState : IMatchState
    {
        private InBattleState inBattleState;
        private MountSelectUI mountSelectUI;
        private int selectedMountId;
        private MountSelectionSubState subState;

        /// <summary>
        /// The sub-state chooses the first-selection or respawn path in FinishedSelection.
        /// </summary>
        public MountSelectionState(MountSelectionSubState newSubState = MountSelectionSubState.FirstSelection)
        {
            this.subState = newSubState;
        }

        public override void Initialize()
        {
            base.Initialize();
            BattleSceneUIManager.Instance.OpenUI(eUI.kMountMenu);

            Debug.Log(" Local player actor Id: " + PhotonNetwork.Instance.LocalPlayer.ID.ToString());
        }

        #region Binding and Register
        public override void BindUIEvent()
        {
            this.mountSelectUI = Object.FindObjectOfType(typeof (MountSelectUI)) as MountSelectUI;
            if (this.mountSelectUI == null) {
                Debug.Log("Can't Find MountSelectUI");
            }

            // The spawn button calls FinishedSelection with the chosen mount id.
            this.mountSelectUI.onPressSpawnButton = FinishedSelection;
        }

        public override void RegisterNetworkEvent()
        {
            // The response to this client's request enables the local player. A notification is
            // replayed as a spawn for the peer it names.
            PacketHandler.Instance.RegisterHandler(CustomEventCode.kResSpawnMount, OnResSpwanMount);
            PacketHandler.Instance.RegisterHandler(CustomEventCode.kNotiSpawnMount, OnNotiSpawnMount);
        }
        #endregion

        #region Respawn
        /// <summary>
        /// The selected id is cast to MountType, and its name keys the cloud mount dictionary,
        /// whose "level" entry gives the mount level. A missing key throws. The mount spawns
        /// locally facing Vector3.zero before the request is sent.
        /// </summary>
        public void InitFirstMountSelection()
        {
            var mountType = (MountType) selectedMountId;
            var mountsDictionary = PlayerCloud.GetMountsDictionary();
            var mountDictionary = (Dictionary<string, object>) mountsDictionary[mountType.ToString()];
            var mountLevel = int.Parse(mountDictionary["level"].ToString());
            // Relies on the BattleId set by BattleScene.AssignPlayers.
            var spawnPosition = MountSpawner.FindInScene().GetMountSpawnPosition(PhotonNetwork.Instance.LocalPlayer.BattleId);
            this.SpawnMount(PhotonNetwork.Instance.LocalPlayer.ID, selectedMountId, spawnPosition, Vector3.zero, mountLevel);
            this.SendSpawn();
        }

        /// <summary>
        /// Performs the same spawn, then starts a fresh InBattleState that this state's Update
        /// ticks.
        /// </summary>
        public void InitRespawnMountSelection()
        {
            this.InitFirstMountSelection();

            inBattleState = new InBattleState();
        }
        #endregion

        #region Spawn
        /// <summary>
        /// Throws if the peer is not a GAPlayer in the room. After spawning, it copies the player's
        /// ID, battle id, fan points and name, plus the mount, into a FanPointData for the board.
        /// It then posts MATCH_MOUNT_SPAWN with the mount id.
        /// </summary>
        public void SpawnMount(int peerId, int mountId, Vector3 pos, Vector3 dir, int level)
        {
            var gaPlayer = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;
            if (gaPlayer == null)
                throw new MissingReferenceException("GAPlayer");

            gaPlayer.SpwanMount(gaPlayer.IsLocal, gaPlayer.ID, mountId, pos, dir, level);

            var newFanPointData = new FanPointData();
            newFanPointData.isLocal = gaPlayer.IsLocal;
            newFanPointData.peerId = gaPlayer.ID;
            newFanPointData.BattleId = gaPlayer.BattleId;
            newFanPointData.fanpoint = gaPlayer.fanpoint;
            newFanPointData.mountId = mountId;
            newFanPointData.playerName = gaPlayer.NickName;
            FanPointsLogic.FindInScene().AddOrUpdateFanPointData(newFanPointData);
            
            Notification.Post("MATCH_MOUNT_SPAWN", new object[]{mountId});
        }
        #endregion

        /// <summary>
        /// Only ticks the nested in-battle state, which exists after a respawn or a
        /// SetInBattleState call.
        /// </summary>
        public override void Update()
        {
            if (inBattleState != null)
                inBattleState.Update();
        }

        /// <summary>
        /// Drops the nested state. The mount menu is not closed here.
        /// </summary>
        public override void Terminate() {
            this.inBattleState = null;
        }

        #region Helpers
        public bool IsSubState(MountSelectionSubState state)
        {
            if (subState == state)
                return true;
            return false;
        }

        public void SetInBattleState(InBattleState state)
        {
            inBattleState = state;
        }
        #endregion

        #region Action Handler
        /// <summary>
        /// A sub-state matching neither branch spawns nothing, but the menu still closes.
        /// </summary>
        public void FinishedSelection(int mountId)
        {
            this.selectedMountId = mountId;
            if (this.IsSubState(MountSelectionSubState.FirstSelection)) {
                this.InitFirstMountSelection();
            }
            else if (this.IsSubState(MountSelectionSubState.RespawnSelection)) {
                this.InitRespawnMountSelection();
            }

            BattleSceneUIManager.Instance.CloseUI(eUI.kMountMenu);
        }
        #endregion

        #region Networking
        private void OnNotiMatchInfo(GAPacket packet)
        {
            ReadNotiMatchInfo(packet.Data);
        }

        private void OnResSpwanMount(GAPacket packet)
        {
            // The local player is enabled whatever the result byte holds.
            byte result = packet.GetByte();

            if (PhotonNetwork.Instance != null && PhotonNetwork.Instance.LocalPlayer != null)
                PhotonNetwork.Instance.LocalPlayer.EnablePlayer();

        }

        private void OnNotiSpawnMount(GAPacket packet)
        {
            ReadNotiMatchInfo(packet.Data);
        }

        /// <summary>
        /// Keys start at 1 because of the pre-increment: 1 peer, 2 mount, 3 x, 4 z, 5 dir x, 6 dir
        /// z, 7 level. Position and direction are placed on the ground plane with y 0. Each cast
        /// throws if the boxed value has another type.
        /// </summary>
        public void ReadNotiMatchInfo(ExitGames.Client.Photon.Hashtable evContent)
        {
            byte nextKey = 0;
            int peerId = (int)evContent[++nextKey];
            Debug.Log("OnNotiSpawnMount PeerID: " + peerId.ToString());
            var mountId = (int)evContent[++nextKey];
            var posX = (float)evContent[++nextKey];
            var posZ = (float)evContent[++nextKey];
            var dirX = (float)evContent[++nextKey];
            var dirZ = (float)evContent[++nextKey];
            // Level arrives as a byte and widens to int for SpawnMount.
            var mountLevel = (byte)evContent[++nextKey];

            SpawnMount(peerId, mountId, new Vector3(posX, 0, posZ), new Vector3(dirX, 0, dirZ), mountLevel);
        }

        /// <summary>
        /// The request carries mount id, x, z, dir x and dir z, but no level, unlike the
        /// notification read above.
        /// </summary>
        public void SendSpawn()
        {
            var spawnPacket = new GAPacket(CustomEventCode.kSpawnRequest);
            WriteMountSpawnInfo(ref spawnPacket);
            PhotonNetwork.Instance.Send(spawnPacket);
        }

        private void WriteMountSpawnInfo(ref GAPacket spawnPacket)
        {
            // Same spawn lookup as InitFirstMountSelection, so the server receives the position
            // used locally.
            var spawnPosition = MountSpawner.FindInScene().GetMountSpawnPosition(PhotonNetwork.Instance.LocalPlayer.BattleId);
            var spawnDirection = Vector3.zero;

            // Write order must match the server's read order: mount id, x, z, dir x, dir z.
            spawnPacket.SetInt(selectedMountId);
            spawnPacket.SetFloat(spawnPosition.x);
            spawnPacket.SetFloat(spawnPosition.z);
            spawnPacket.SetFloat(spawnDirection.x);
            spawnPacket.SetFloat(spawnDirection.z);
        }
        #endregion
    }
}
