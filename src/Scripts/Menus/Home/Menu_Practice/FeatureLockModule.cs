public static class FeatureLockModule
{
    public static void RequestUpdate()
    {
        Notification.Post(NotificationEvents.FEATURE_LOCK_UPDATE);
    }
}
