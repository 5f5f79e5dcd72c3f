using System;
using System.Collections;
using GameSparks.Core;
using UnityEngine;

public class GameSparksMonitor : MonoSingleton<GameSparksMonitor>
{
    public int statusCheckTime = 1;
    public int failPromptCount = 5;

    public bool IsClientVersionValid { get; private set; }

    private int failCount;

    protected override void Init()
    {
        base.Init();
        IsClientVersionValid = true;
    }

    protected override void Start()
    {
        base.Start();
        AddListener("GAMESPARKS_VERSION_CLIENT", OnClientVersion);
        StartCoroutine(StatusCheck());
    }

    void OnLevelWasLoaded(int level)
    {
        StartCoroutine(ListenAfterLevelLoad());
    }

    IEnumerator ListenAfterLevelLoad()
    {
        yield return null;
        AddListener("GAMESPARKS_VERSION_CLIENT", OnClientVersion);
    }

    void OnClientVersion(EventInfo info)
    {
        string required = info.Get<string>(0);
        Version server, client;
        if (string.IsNullOrEmpty(required) || !Version.TryParse(required, out server) || !Version.TryParse(Application.version, out client))
        {
            return;
        }

        IsClientVersionValid = client >= server;
    }

    IEnumerator StatusCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(statusCheckTime);

            failCount = GS.Available ? 0 : failCount + 1;
            if (failCount == failPromptCount)
            {
                MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupDisconnectTryAgain");
            }
        }
    }
}
