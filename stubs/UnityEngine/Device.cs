// Unity engine stand-in (plain stand-in): what the game asked of the device (URLs opened, clips played at a point, Java calls), for the player and the tests to read.
using System.Collections.Generic;

namespace UnityStandIn
{
    public static class Device
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> ClipsPlayed = new List<string>();
        public static readonly List<string> JavaCalls = new List<string>();

        static Device()
        {
            Engine.Resetting += () =>
            {
                OpenedUrls.Clear();
                ClipsPlayed.Clear();
                JavaCalls.Clear();
            };
        }
    }
}
