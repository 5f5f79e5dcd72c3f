/*
 * Base class for an analytics backend. Subclasses override Initalize with a user ID and SendData
 * for each event; the defaults only log that no override exists.
 */
using System;
using UnityEngine;

namespace GA.Analytic
{
    [System.Serializable]
    public class AnalatyicSystem : MonoBase
    {
		public bool analyticActive = false;
        // Use this for initialization
        public virtual void Initalize(string userID)
		{
			Debug.LogFormat ("System {0} hasn't public override void Initalize(string playerID)",userID);
		}

		public virtual void SendData(string eventID, object data)
        {
			Debug.LogFormat ("System {0} hasn't public override void SendData(string eventID, object data)", name);
        }
    }
}
