using System;
using System.Collections.Generic;
using System.Linq;
using GA.Network;
using UnityEngine;

namespace GA
{
    public class FanPointsLogic : MonoBehaviour
    {
        public event EventHandler<EventSortedFanpoint> SortedFanPoint;

        private Dictionary<int, FanPointData> fanPoints = new Dictionary<int, FanPointData>();

        public static FanPointsLogic FindInScene()
        {
            return FindObjectOfType(typeof(FanPointsLogic)) as FanPointsLogic;
        }

        public void AddOrUpdateFanPointData(FanPointData data)
        {
            fanPoints[data.peerId] = new FanPointData(data);
            Sort();
        }

        public void OnNotiFanPointsSync(GAPacket packet)
        {
            int count = packet.GetByte();
            for (int i = 0; i < count; i++)
            {
                int peerId = packet.GetInt();
                int fanpoint = packet.GetInt();
                FanPointData data;
                if (fanPoints.TryGetValue(peerId, out data))
                    data.fanpoint = fanpoint;
                GAPlayer player = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;
                if (player != null)
                    player.fanpoint = fanpoint;
            }
            Sort();
        }

        private void Sort()
        {
            var sorted = fanPoints.OrderByDescending(x => x.Value.fanpoint);
            int place = 1;
            foreach (var pair in sorted)
                pair.Value.place = place++;
            if (SortedFanPoint != null)
                SortedFanPoint(this, new EventSortedFanpoint { eventData = sorted });
        }
    }
}
