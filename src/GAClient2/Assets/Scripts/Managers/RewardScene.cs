/*
 * Opens the combined reward popup on Init and closes it on Exit. The popup is found once in the
 * constructor, and a missing one is only logged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class RewardScene : IScene
    {
        private CombinedRewardPopup panel;

        public RewardScene()
        {
            Name = "RewardScene";

            this.panel = Object.FindObjectOfType(typeof(CombinedRewardPopup)) as CombinedRewardPopup;
            if (this.panel == null)
            {
                Debug.Log("Can't Find RewardPanel");
            }
        }

        public override void Init()
        {
            Debug.Log("RewardScene Init");
            this.panel.Open();
        }

        public override void Exit() {
            this.panel.Close();
        }

        public override void Update()
        { }
    }
}
