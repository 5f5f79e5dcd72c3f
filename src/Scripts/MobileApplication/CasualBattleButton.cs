/*
 * Starts an unranked match search behind a notice popup. A click marks the battle type as
 * unranked, locks the button and opens the notice as a modal window with this button passed along.
 * Confirming the notice calls OnCloseNoticePopup, which opens the matchmaking progress UI.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using GA.UI;

namespace GA
{
    public class CasualBattleButton : BattleButtonBase
    {
        [SerializeField]
        private CasualBattleNoticePopup popup;

        protected override void Start()
        {
            base.Start();
        }

        public override void OnClicked()
        {
            // The battle type is set before the popup opens, so the later search started from
            // OnCloseNoticePopup uses the unranked type.
            PhotonMatchmaking.Instance.currentBattleType = BattleType.kUnRank;

            // Locking the button stops repeat clicks while the notice is open.
            Deactivate();

            OpenCasualBattleNoticePopup();
        }

        /// <summary>
        /// 캐주얼 매치메이킹 공지 GUI 생성
        /// </summary>
        public void OpenCasualBattleNoticePopup()
        {
            MonoSingleton<DoozyHelper>.Get.ShowModalWindow("PopupCasualBattleNotice", this);
        }

        /// <summary>
        /// 캐주얼 매치메이킹 공지 GUI 에서 확인 버튼클릭
        /// </summary>
        public void OnCloseNoticePopup()
        {
            OpenMatchmakingProgressUI();
        }
    }
}
