/*
 * A network behaviour whose serialization hooks add no data of their own and defer to
 * MonoNetworkBase.
 */
using UnityEngine;
using UnityEngine.Networking;
using Prirofen.Core;
using GA.Network;

namespace GA.Battle
{
    public class ServerBehaviour : MonoNetworkBase
    {
        #region Custom GenericNetworkBehaviour

        void UNetVersion(){}
	
        public override bool OnSerialize (NetworkWriter writer, bool forceAll)
        {
            // Stays false because this class writes nothing, so the result is whatever the base
            // call returns.
            bool didWrite = false;
            bool baseReturn = base.OnSerialize(writer, forceAll);
            return didWrite || baseReturn;
        }

        public override void OnDeserialize (NetworkReader reader, bool initialState)
        {
            base.OnDeserialize(reader, initialState);
        }

        #endregion
    }
}
