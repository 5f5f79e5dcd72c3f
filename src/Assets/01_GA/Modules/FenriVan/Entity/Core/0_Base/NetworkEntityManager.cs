/*
 * Keeps a dictionary from entity id to spawned NetworkEntity and keeps it in step with network
 * packets. Init creates the dictionary and registers four packet handlers with PacketHandler. A
 * create packet loads a prefab from Resources, instantiates it, stamps it with owner and entity
 * ids, and records it. DestoryEntity only sends a destroy request; the GameObject is destroyed
 * later, in OnEntityDestroy, when such a packet is handled. Update sends a create request when P
 * is pressed.
 */
using GA.Network;
using System.Collections.Generic;
using UnityEngine;
using GA;
using System;


namespace GA
{
	/// <summary>
	/// Spawn Entity accross the network
	/// </summary>
	public class NetworkEntityManager : MonoSingleton<NetworkEntityManager>
	{
		#region Public Property

		public Dictionary<int, NetworkEntity> Entities { get; private set;} 
		#endregion

        #region inits

        protected override void Init ()
        {
			base.Init ();

			// Created before the handlers are registered, because every handler reads Entities.
			Entities = new Dictionary<int, NetworkEntity> ();

            //register packets
            PacketHandler.Instance.RegisterHandler ((byte)NetworkEvents.NEntityCreate, OnEntityCreate);
            PacketHandler.Instance.RegisterHandler ((byte)NetworkEvents.NEntitySync, OnEntitySync);
            PacketHandler.Instance.RegisterHandler ((byte)NetworkEvents.NEntityRpc, OnEntityRpc);
            PacketHandler.Instance.RegisterHandler ((byte)NetworkEvents.NEntityDestory, OnEntityDestroy);
		}

        #endregion

        #region Update

        /// <summary>
        /// To be removed
        /// </summary>
        void Update ()
        {
            //for testing
            if (Input.GetKeyDown (KeyCode.P)) {
                var id = PhotonNetwork.Instance.LocalPlayer.ID;
                // The int overload of Random.Range excludes its upper bound, so ids run from 0 to
                // int.MaxValue - 1. A repeated id is dropped by the ContainsKey check in
                // OnEntityCreate.
                var entityId = UnityEngine.Random.Range (0, int.MaxValue);

                //Send to server an entity request
                var p = new GAPacket ((byte)NetworkEvents.NEntityCreate, true);
                // The ints are written as owner id, entity id, then type. OnEntityCreate reads
                // them back in that same order, so the two sequences must stay aligned.
                p.SetInt (id); //not needed since photon knows
                p.SetInt (entityId);
                p.SetInt (0); //bot types
                PhotonNetwork.Instance.Send (p);
            }
        }

        #endregion

        #region public Callbacks

        public void DestoryEntity (int id)
		{
			// Only ids this client has recorded produce a packet. The local entry and object are
			// left untouched here.
			if (Entities.ContainsKey (id)) {

				var p = new GAPacket ((byte)NetworkEvents.NEntityDestory, true);
                p.SetInt(id);
				PhotonNetwork.Instance.Send (p);
			} else {
                Debug.LogWarningFormat ("Can't find ent [{0}]", id);
			}
		}

        #endregion

		#region private Callback

        private void OnEntityCreate (GAPacket packet)
		{
            Debug.Log ("OnEntityCreate");

            var ownerId = packet.GetInt ();
            var entityId = packet.GetInt ();
            var entityType = packet.GetInt ();

            // The path does not depend on entityType, so every create packet spawns this one
            // prefab.
            var path = "bots/bot1";
            var go = Resources.Load<NetworkEntity> (path);

            if (go == null) {
                Debug.LogWarningFormat ("Unable to Spawn [{0}]", path);
                return;
            }

            // A duplicate entity id keeps the existing instance and spawns nothing.
            if (!Entities.ContainsKey (entityId)) {
				var netObj = UnityEngine.Object.Instantiate (go);
                netObj.EntityId = entityId;
                netObj.OwnerId = ownerId;

				Entities.Add (entityId, netObj);
			}
		}

        private void OnEntitySync (GAPacket packet)
		{
            var id = packet.GetInt ();
            NetworkEntity go = null;
			if (Entities.TryGetValue (id, out go)) {
			}
		}

		private void OnEntityRpc (GAPacket packet)
		{
            var id = packet.GetInt ();
            NetworkEntity go = null;
			if (Entities.TryGetValue (id, out go)) {
			}
		}

		private void OnEntityDestroy (GAPacket packet)
		{
            Debug.Log ("OnEntityDestroy");

			var id = packet.GetInt ();
            NetworkEntity go = null;
			// Ids that are not in the dictionary are ignored.
			if (Entities.TryGetValue (id, out go)) {
                UnityEngine.Object.Destroy (go.gameObject);
			}
		}

        #endregion
	}
}
