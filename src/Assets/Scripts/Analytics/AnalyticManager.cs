/*
 * Fans analytics calls out to every configured analytics system. Init stores the user id and calls
 * Initalize on each system in list order. SendAnalyticMessage passes the same event id and payload
 * object to each system's SendData, and each system does its own serialization and filtering.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GA.Analytic
{
    public class AnalyticManager : MonoBase
    {
        string userID;
        public List<AnalatyicSystem> analyticSystems;

        // Use this for initialization
        override protected void Start()
        {
            base.Start();
            AddListener("CONNECT_LOGINSUCCESS", LoginListener);
        }

        void LoginListener(EventInfo info)
        {
        }

        public void Init(string userID)
        {
            this.userID = userID;
            for (int i = 0; i < analyticSystems.Count; i++)
            {
                analyticSystems[i].Initalize(userID);
            }
        }

        public void SendAnalyticMessage(string eventID, object data)
        {
            for (int i = 0; i < analyticSystems.Count; i++)
            {
                analyticSystems[i].SendData(eventID, data);
            }
        }

    }
}
