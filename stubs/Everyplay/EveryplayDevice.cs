// Everyplay SDK's device support (plain stand-in, device-like): recording is unsupported unless a test says the device supports it.
namespace UnityStandIn
{
    /// <summary>Whether the device records video: false, unless a test sets it; back to false on Engine.Reset.</summary>
    public static class EveryplayDevice
    {
        public static bool Supported;

        static EveryplayDevice() { Engine.Resetting += () => { Supported = false; Everyplay.Reset(); }; }
    }
}
