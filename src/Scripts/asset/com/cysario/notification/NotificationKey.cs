public static class NotificationKey
{
    public const string CURRENCY_CHANGE = "CURRENCY_CHANGE";
    public const string SETTINGS_LANGUAGE_CHANGE = "SETTINGS_LANGUAGE_CHANGE";
    public const string NET_WAIT = "NET_WAIT";
    public const string GAMESPARKS_VERSION_META = "GAMESPARKS_VERSION_META";
    public const string GAMESPARKS_VERSION_CLIENT = "GAMESPARKS_VERSION_CLIENT";
    public const string GAMESPARKS_ERROR = "GAMESPARKS_ERROR";
    public const string UPGRADE = "UPGRADE";
    public const string UPDATE_ITEM = "UPDATE_ITEM";
}
