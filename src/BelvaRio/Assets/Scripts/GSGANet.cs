using System;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;

public class GSGANet : MonoSingleton<GSGANet>
{
    public static int DataRetreivalErrors;

    public GA.GlobalClientSettings globalSettings;

    protected override void Init()
    {
        base.Init();
        ScriptMessage.Listener += OnScriptMessage;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ScriptMessage.Listener -= OnScriptMessage;
    }

    void OnScriptMessage(ScriptMessage message)
    {
        Notification.Post(message.ExtCode, message.Data == null ? null : message.Data.JSON);
    }

    public static void ResponseVersionHandler(LogEventResponse response, Action ok, Action outdated = null)
    {
        if (response.HasErrors)
        {
            Notification.Post("GAMESPARKS_ERROR", response);
            return;
        }

        Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
        Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));

        if (!MonoSingleton<GameSparksMonitor>.Get.IsClientVersionValid)
        {
            if (outdated != null)
            {
                outdated();
            }
            return;
        }

        if (ok != null)
        {
            ok();
        }
    }
}
