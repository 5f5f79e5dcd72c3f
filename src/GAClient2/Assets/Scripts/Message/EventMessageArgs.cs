/*
 * Event payloads for fan point updates. FanPointData holds one player's board entry, and
 * EventFanpoint wraps one for an event.
 */
using System;
using UnityEngine;

namespace GA
{
    public class FanPointData : EventArgs
    {
    	public bool isLocal;
    	public int place;
    	public int peerId;
    	public int BattleId;
    	public int mountId;
    	public int fanpoint;
    	public string playerName;

    	public FanPointData()
    	{
    	}

        /// <summary>
        /// Copy constructor that copies every field, matching DeepCopy.
        /// </summary>
        public FanPointData(FanPointData newData)
        {
            this.isLocal = newData.isLocal;
            this.place = newData.place;
            this.peerId = newData.peerId;
            this.BattleId = newData.BattleId;
            this.mountId = newData.mountId;
            this.fanpoint = newData.fanpoint;
            this.playerName = newData.playerName;
        }

        /// <summary>
        /// Overwrites every field of this existing instance from source, so holders of this
        /// reference see the new values.
        /// </summary>
        public void DeepCopy(FanPointData source)
        {
            this.isLocal = source.isLocal;
            this.place = source.place;
            this.peerId = source.peerId;
            this.BattleId = source.BattleId;
            this.mountId = source.mountId;
            this.fanpoint = source.fanpoint;
            this.playerName = source.playerName;
        }
    }

    public class EventFanpoint : EventArgs
    {
    	public FanPointData eventData;

    	public EventFanpoint()
    	{

    	}
    }
}
