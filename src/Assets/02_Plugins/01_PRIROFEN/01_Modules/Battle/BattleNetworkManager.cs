/*
 * Declares a battle network manager derived from Unity's NetworkManager, with no added members.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using Prototype.NetworkLobby;
namespace GA.Battle
{
    public class BattleNetworkManager : NetworkManager {

		}
}
