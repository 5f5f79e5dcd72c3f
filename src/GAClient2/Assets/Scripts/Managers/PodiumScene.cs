/*
 * On construction, closes every battle UI panel and opens the podium panel. Init starts a 5000
 * timer that Update polls, calling Exit and resetting the timer when it fires.
 */
using UnityEngine;

namespace GA
{
    public class PodiumScene : IScene
    {
        private TimeKeeper returnTime;
        private PodiumUI podiumUI;

        public PodiumScene()
        {
            Name = "PodiumScene";

            this.podiumUI = Object.FindObjectOfType(typeof (PodiumUI)) as PodiumUI;
            if (this.podiumUI == null)
            {
                Debug.Log("Can't Find PodiumUI");
            }

            BattleSceneUIManager.Instance.CloseAllUI();
            BattleSceneUIManager.Instance.OpenUI(eUI.kPodium);
        }


        public override void Init()
        {
            // Update reads this timer, so Init must run before the first Update.
            returnTime = new TimeKeeper(5000);
        }

        public override void Exit()
        {

        }

        public override void Update()
        {
            if (this.returnTime.ShouldExecute)
            {
                this.Exit();
                this.returnTime.Reset();
            }
        }
    }
}
