using UnityEngine;

namespace GA
{
    public class InstantiateManager : MonoBehaviour
    {
        public static InstantiateManager Instance;

        public GameObject mountStatsUIPrefab;
        public GameObject destructibleObjUIPrefab;

        void Awake()
        {
            Instance = this;
        }

        public StatsBar Inst_MountStatsUI(GameObject owner)
        {
            GameObject ui = mountStatsUIPrefab != null ? Instantiate(mountStatsUIPrefab) : new GameObject("StatsBar");
            ui.transform.SetParent(transform, false);
            StatsBar bar = ui.GetComponent<StatsBar>();
            if (bar == null)
                bar = ui.AddComponent<StatsBar>();
            MountManager mountManager = owner.GetComponent<MountManager>();
            if (mountManager != null)
                mountManager.SetStatsUI(bar);
            return bar;
        }

        public DestructibleObjBar Inst_DestructibleObjUI(GameObject owner)
        {
            GameObject ui = destructibleObjUIPrefab != null ? Instantiate(destructibleObjUIPrefab) : new GameObject("DestructibleObjBar");
            ui.transform.SetParent(transform, false);
            DestructibleObjBar bar = ui.GetComponent<DestructibleObjBar>();
            if (bar == null)
                bar = ui.AddComponent<DestructibleObjBar>();
            bar.SetOwner(owner);
            return bar;
        }
    }
}
