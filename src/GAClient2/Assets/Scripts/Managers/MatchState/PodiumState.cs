/*
 * Final match state that opens the podium panel and, once a 5000 timer reports ready, leaves the
 * match. Update polls the timer. Terminate disconnects with reason kNone and loads MainMenu, so
 * calling Terminate from outside also ends the match.
 */
using GA.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using CALVONOR;

namespace GA
{
    public class PodiumState : IMatchState
    {
        private TimeKeeper returnTime;
        private PodiumUI podiumUI;
        private FanPoints fanpoints;

        public PodiumState() { }

        public override void Initialize()
        {
            base.Initialize();
            this.returnTime = new TimeKeeper(5000);
            Debug.Log("PodiumState Initialize!!!");
        }

        public override void Update()
        {
            if (this.returnTime.ShouldExecute)
            {
                this.Terminate();
                this.returnTime.Reset();
            }
        }

        public override void Terminate()
        {
            PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kNone);
            SceneManager.LoadScene("MainMenu");
        }

        /// <summary>
        /// A missing PodiumUI or FanPoints is only logged. The podium panel is still opened through
        /// BattleSceneUIManager.
        /// </summary>
        public override void BindUIEvent()
        {
            this.podiumUI = Object.FindObjectOfType(typeof(PodiumUI)) as PodiumUI;
            if (this.podiumUI == null)
            {
                Debug.Log("Can't Find PodiumUI");
            }

            this.fanpoints =  Object.FindObjectOfType(typeof(FanPoints)) as FanPoints;
            if (this.fanpoints == null)
            {
                Debug.Log("Can't Find FanPoints");
            }

            BattleSceneUIManager.Instance.OpenUI(eUI.kPodium);
        }

        public override void RegisterNetworkEvent() { }
    }
}
