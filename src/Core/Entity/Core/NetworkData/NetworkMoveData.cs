using UnityEngine;

namespace GA.Entity
{
    /// <summary>
    /// Representation of Client Network for Player
    /// </summary>
    public class NetworkMoveData : NetworkData
    {
        /// <summary>
        /// Sync ids 0 to 3 must stay unique within this type.
        /// </summary>
        [NetworkSyncVar(0)] public float X { get; set;}
        [NetworkSyncVar(1)] public float Z { get; set;}
        [NetworkSyncVar(2)] public float XV { get; set;}
        [NetworkSyncVar(3)] public float ZV { get; set;}
    }
}
