using System;
using System.Collections.Generic;
using UnityEngine;

namespace GA.Network
{
    public class PacketHandler
    {
        private static PacketHandler instance;

        public static PacketHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PacketHandler();
                }

                return instance;
            }
        }

        private readonly Dictionary<byte, Action<GAPacket>> handlers = new Dictionary<byte, Action<GAPacket>>();

        public void RegisterHandler(byte code, Action<GAPacket> handler)
        {
            handlers[code] = handler;
        }

        public void Handle(GAPacket packet)
        {
            Action<GAPacket> handler;
            if (handlers.TryGetValue(packet.Code, out handler))
            {
                handler(packet);
            }
            else
            {
                Debug.Log("[PacketHandler] No handler for " + packet.Code);
            }
        }
    }
}
