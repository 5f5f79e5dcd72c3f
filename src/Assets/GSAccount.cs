using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

public static class GSAccount
{
    public const string PREFKEY_DISPLAYNAME = "gs_display_name";
    public const string PREFKEY_ACCOUNTNAME = "gs_account_name";
    public const string PREFKEY_PASSWORD = "gs_account_password";
    public const string PREFKEY_USERID = "gs_user_id";

    public static string GetDisplayName()
    {
        return PlayerPrefs.GetString(PREFKEY_DISPLAYNAME);
    }

    public static void SetDisplayName(string displayName)
    {
        PlayerPrefs.SetString(PREFKEY_DISPLAYNAME, displayName);
    }

    public static string GetAccountName()
    {
        return PlayerPrefs.GetString(PREFKEY_ACCOUNTNAME);
    }

    public static string GetPasword()
    {
        return PlayerPrefs.GetString(PREFKEY_PASSWORD);
    }

    public static string GetUserID()
    {
        return PlayerPrefs.GetString(PREFKEY_USERID);
    }

    public static void LoginWithDeviceID(string displayName, Action<bool> callback)
    {
        new DeviceAuthenticationRequest()
            .SetDeviceId(SystemInfo.deviceUniqueIdentifier)
            .SetDisplayName(displayName)
            .Send((response) => OnAuthenticated(response, callback));
    }

    public static void LoginWithGSAccount(string accountName, string password, Action<bool> callback, bool storeAccount)
    {
        new AuthenticationRequest()
            .SetUserName(accountName)
            .SetPassword(password)
            .Send((response) =>
            {
                if (!response.HasErrors && storeAccount)
                {
                    PlayerPrefs.SetString(PREFKEY_ACCOUNTNAME, accountName);
                    PlayerPrefs.SetString(PREFKEY_PASSWORD, password);
                }
                OnAuthenticated(response, callback);
            });
    }

    static void OnAuthenticated(AuthenticationResponse response, Action<bool> callback)
    {
        if (!response.HasErrors)
        {
            PlayerPrefs.SetString(PREFKEY_USERID, response.UserId);
            if (!string.IsNullOrEmpty(response.DisplayName))
            {
                SetDisplayName(response.DisplayName);
            }
        }

        if (callback != null)
        {
            callback(!response.HasErrors);
        }
    }

    public static void RetrievePlayerDataBundle(Action<LogEventResponse> callback)
    {
        new LogEventRequest_retrieve_player_bundle()
            .Set_bundle_id(GetUserID())
            .Set_language(I2.Loc.LocalizationManager.CurrentLanguageCode)
            .Send(callback);
    }

    public static void RetrieveApiKeys(Action<LogEventResponse> callback)
    {
        new LogEventRequest_retrieve_api_keys()
            .Set_key_list_id(MonoSingleton<GameManager>.Get.GetBuildCode())
            .Send(callback);
    }

    public static void RetrieveMetaDataBundle(Action<LogEventResponse> callback)
    {
        new LogEventRequest_retrieve_meta_data()
            .Send(callback);
    }
}
