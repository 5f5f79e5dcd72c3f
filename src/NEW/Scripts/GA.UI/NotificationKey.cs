public static class NotificationKey
{
    public const string SETTINGS_LANGUAGE_CHANGE = "SETTINGS_LANGUAGE_CHANGE";
}
