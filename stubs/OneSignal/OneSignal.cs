// OneSignal push notification SDK (plain stand-in: device): no push service here; it keeps the subscription asked of it and answers its ids with the device id and no push token.
using UnityEngine;
using UnityStandIn;

public static class OneSignal
{
    public delegate void IdsAvailableDelegate(string playerID, string pushToken);

    public static bool Registered { get; private set; }
    public static bool Subscribed { get; private set; }

    static OneSignal()
    {
        Engine.Resetting += () =>
        {
            Registered = false;
            Subscribed = false;
        };
    }

    public static void RegisterForPushNotifications() { Registered = true; }

    public static void SetSubscription(bool enable) { Subscribed = enable; }

    public static void IdsAvailable(IdsAvailableDelegate inIdsAvailableDelegate)
    {
        inIdsAvailableDelegate(SystemInfo.deviceUniqueIdentifier, null);
    }
}
