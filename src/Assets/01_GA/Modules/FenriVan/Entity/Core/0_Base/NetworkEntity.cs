using GA.Network;
using UnityEngine;

using ns = GA.Network;

namespace GA
{
	/// <summary>
	/// Base class to all  Network spawned prefab.
	/// </summary>
	public class NetworkEntity : MonoBehaviour
	{
        #region Public Variables

        /// <summary>
        /// The manager sets OwnerId and EntityId right after Instantiate, so during Awake they
        /// still hold the prefab's values. Start sees the real ones.
        /// </summary>
        public int OwnerId;
		public int EntityId;

        public bool IsLocal;
        #endregion

        #region Unity Callback

        protected virtual void Awake ()
        {
        }

        protected virtual void Start ()
        {
        }

        #endregion

        /// <summary>
        /// Destroy this entity accross the network
        /// </summary>
        public void DestroyNetwork ()
        {
            // This only asks the server to destroy the entity. The local object goes away when the
            // destroy packet comes back.
            NetworkEntityManager.Get.DestoryEntity (EntityId);
        }
	}
}
