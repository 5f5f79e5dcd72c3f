using UnityEngine;

public class GameSparksMonitorSceneTimer : MonoBehaviour
{
    public int statusCheckTime = 1;
    public int failPromptCount = 5;
    // Start is called before the first frame update
    void Start()
    {
        // Copies this scene's values onto the shared monitor, replacing whatever an earlier scene
        // had set.
        MonoSingleton<GameSparksMonitor>.Get.statusCheckTime = statusCheckTime;
        MonoSingleton<GameSparksMonitor>.Get.failPromptCount = failPromptCount;
    }
}
