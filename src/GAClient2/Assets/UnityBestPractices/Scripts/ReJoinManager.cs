/*
 * Persistent singleton that stores the room name and local player ID when a battle starts. When a
 * rejoin room response arrives, it rebuilds battle state from the packet. BuildData reads the
 * packet in a fixed order: game status, buff pickups, dropped weapons, players with their skills,
 * then two packet counts. Only pickups and players affect the game. Pickups respawn by item id,
 * and each player with a mount and nonzero HP gets that mount spawned at level 1 and HP set.
 */
using GA.Model;
using GA.Network;
using UnityEngine;

namespace GA
{
    public class ReJoinManager : MonoBehaviour
    {
        private static ReJoinManager instance_;

        /// <summary>
        /// Null until an instance has run Awake. No scene lookup is done here.
        /// </summary>
        public static ReJoinManager Instance
        {
            get
            {
                return ReJoinManager.instance_;
            }
        }

        // Use this for initialization
        private void Awake()
        {
            // The first instance survives scene loads and registers the rejoin handler once. Later
            // copies destroy themselves without registering.
            if (ReJoinManager.instance_ == null)
            {
                instance_ = this;
                DontDestroyOnLoad(gameObject);
                PacketHandler.Instance.RegisterHandler(CustomEventCode.ResReJoinRoom, BuildData);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        // Use this for initialization
        private void Start()
        {}

        // Update is called once per frame
        private void Update()
        {}

        /// <summary>
        /// Set by SaveRoomInfo when a battle starts and cleared to empty and 0 by DeleteRoomInfo.
        /// </summary>
        public string roomName;
        public int peerId;

        public void SaveRoomInfo()
        {
            roomName = PhotonNetwork.Instance.LocalRoom.Name;
            peerId = PhotonNetwork.Instance.LocalPlayer.ID;
        }

        public void DeleteRoomInfo()
        {
            roomName = string.Empty;
            peerId = 0;
        }

        /// <summary>
        /// Each step consumes its fields from the packet in turn, so the call order must match the
        /// server's layout. Values that are read but never applied must still be read to keep later
        /// fields aligned.
        /// </summary>
        public void BuildData(GAPacket packet)
        {
            BuildGameState(packet);
            BuildPickupsData(packet);
            BuildDropWeaponCount(packet);
            BuildPlayer(packet);
            RaycastingMountCount(packet);
        }

        private void BuildGameState(GAPacket packet)
        {
            var gameStatus = packet.GetByte();
        }

        private void BuildPickupsData(GAPacket packet)
        {
            // Requires BattleSceneManager.Instance to resolve, so it depends on the active scene
            // and its buff pickups manager.
            var manager = BattleSceneManager.Instance.buffPickupsManager;

            var pickupsCount = packet.GetByte();
            for (var i = 0; i < pickupsCount; i++)
            {
                var itemId = packet.GetInt();
                var createTime = packet.GetFloat();

                // The creation time is read, but the pickup is spawned by item id alone.
                manager.SpawnBuffPickup(itemId);
            }
        }

        private void BuildDropWeaponCount(GAPacket packet)
        {
            var itemCount = packet.GetByte();
            for (var i = 0; i < itemCount; i++)
            {
                var itemId = packet.GetInt();
                var posX = packet.GetFloat();
                var posZ = packet.GetFloat();
            }
        }

        private void BuildPlayer(GAPacket packet)
        {
            var playerSize = packet.GetByte();
            for (var i = 0; i < playerSize; i++)
            {
                var peerId = packet.GetInt();
                var mountId = packet.GetInt();
                var posX = packet.GetFloat();
                var posZ = packet.GetFloat();
                var dirX = packet.GetFloat();
                var dirZ = packet.GetFloat();
                var hp = packet.GetInt();

                // Players with mount id 0 or HP 0 get no spawn, but their skill entries are still
                // read below.
                if (mountId != 0 && hp != 0)
                {
                    var gaPlayer = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;
                    if (gaPlayer != null)
                    {
                        // Level is fixed at 1 here, unlike the cloud-data level used in mount
                        // selection.
                        gaPlayer.SpwanMount(gaPlayer.IsLocal, gaPlayer.ID, mountId, new Vector3(posX, 0, posZ),
                                            new Vector3(dirX, 0, dirZ), 1);
                        gaPlayer.SetHp(hp);
                    }
                }

                // Skill entries are (id, cooldown) int pairs, counted per player by this byte.
                var skillSize = packet.GetByte();
                for (var j = 0; j < skillSize; j++)
                {
                    int skillId = packet.GetInt();
                    int cd = packet.GetInt();
                }
            }
        }

        private void RaycastingMountCount(GAPacket packet)
        {
            var udpPacketCount = packet.GetInt();
            var tcpPacketCount = packet.GetInt();
        }
    }
}
