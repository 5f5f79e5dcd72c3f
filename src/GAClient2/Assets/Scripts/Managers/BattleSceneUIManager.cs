/*
 * Scene-level registry that maps eUI keys to battle UI panels found in the scene by type, and
 * opens or closes them on request. Awake creates both maps and Start fills the eUI map, so a
 * lookup before Start finds nothing. Popup methods work the same way against a separate ePopup
 * map. Calling code usually reaches this class through the lazily found Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GA
{
    public class BattleSceneUIManager : MonoBehaviour
    {
        private Dictionary<eUI, IBattleSceneUI> uiDic;
        private Dictionary<ePopup, IBattleSceneUI> uiPopDic;
        private static BattleSceneUIManager instance;

        /// <summary>
        /// Found once and cached. Throws if the scene has no BattleSceneUIManager.
        /// </summary>
        public static BattleSceneUIManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof (BattleSceneUIManager)) as BattleSceneUIManager;
                }

                if (instance == null)
                {
                    throw new MissingReferenceException("BattleSceneUIManager");
                }

                return instance;
            }
        }

        private void Awake()
        {
            this.uiDic = new Dictionary<eUI, IBattleSceneUI>();
            this.uiPopDic = new Dictionary<ePopup, IBattleSceneUI>();
        }

        private void Start()
        {
            this.InitUI();
            this.InitPopup();
        }

        /// <summary>
        /// Each panel is stored under its key even when FindObjectOfType returns null. A second
        /// call would throw, because Add rejects existing keys.
        /// </summary>
        private void InitUI()
        {
            this.uiDic.Add(eUI.kMountMenu, FindObjectOfType(typeof (MountSelectUI)) as MountSelectUI);
            this.uiDic.Add(eUI.kFanPoints, FindObjectOfType(typeof (FanPointsBoardUI)) as FanPointsBoardUI);
            this.uiDic.Add(eUI.kBattleTimer, FindObjectOfType(typeof (BattleTimerUI)) as BattleTimerUI);
            this.uiDic.Add(eUI.kPodium, FindObjectOfType(typeof (PodiumUI)) as PodiumUI);
            this.uiDic.Add(eUI.kReward, FindObjectOfType(typeof (RewardPanel)) as RewardPanel);
        }

        private void InitPopup()
        {}

        private void Update()
        {}

        /// <summary>
        /// An unregistered key is logged as an error rather than thrown, and the same holds for
        /// CloseUI.
        /// </summary>
        public void OpenUI(eUI ui)
        {
            if (this.uiDic.ContainsKey(ui))
                this.uiDic[ui].Open();
            else
                Debug.LogError("No UI");
        }

        public void CloseUI(eUI ui)
        {
            if (this.uiDic.ContainsKey(ui))
                this.uiDic[ui].Close();
            else
                Debug.LogError("No UI");
        }

        /// <summary>
        /// Closes every registered panel in map order, open or not.
        /// </summary>
        public void CloseAllUI()
        {
            foreach (var u in this.uiDic)
            {
                u.Value.Close();
            }
        }

        /// <summary>
        /// The excluded panel is left exactly as it is, not opened.
        /// </summary>
        public void CloseAllUIButThis(eUI ui)
        {
            foreach (var u in this.uiDic)
            {
                if (u.Key == ui) continue;
                u.Value.Close();
            }
        }

        /// <summary>
        /// Returns null for a key that was never registered.
        /// </summary>
        public IBattleSceneUI GetUI(eUI ui)
        {
            if (this.uiDic.ContainsKey(ui))
                return this.uiDic[ui];
            else
                return null;
        }

        /// <summary>
        /// Unlike OpenUI, a missing popup key is ignored without a log, and the same holds for
        /// ClosePopup.
        /// </summary>
        public void OpenPopup(ePopup ui)
        {
            if (this.uiPopDic.ContainsKey(ui))
                this.uiPopDic[ui].Open();
        }

        public void ClosePopup(ePopup ui)
        {
            if (this.uiPopDic.ContainsKey(ui))
                this.uiPopDic[ui].Close();
        }

        public void CloseAllPopup()
        {
            foreach (var u in this.uiPopDic)
            {
                u.Value.Close();
            }
        }

        public void CloseAllPopupButThis(ePopup ui)
        {
            foreach (var u in this.uiPopDic)
            {
                if (u.Key == ui) continue;
                u.Value.Close();
            }
        }

        /// <summary>
        /// Returns the UIPopupManager singleton, not one owned by this class.
        /// </summary>
        public UIPopupManager GetUIPopupManager()
        {
            return UIPopupManager.Instance;
        }
    }
}
