/*
 * Pre-battle scene. Init finds the loading screen and countdown UI, opens the screen, registers
 * the countdown handler and tells the server this client is ready. When the server's countdown
 * arrives, the countdown UI opens with that time, the manager switches to a BattleScene built with
 * it, and MATCH_READY is posted. Exit closes the loading screen.
 */
using System;
using GA.Network;
using UnityEngine;

namespace GA
{
    public class ReadyScene : IScene
    {
        private MatchLoadingScreen screen;
        private BattleCountDown bcd;

        public ReadyScene()
        {
            this.Name = "ReadyScene";
        }

        public override void Init()
        {
            this.screen = UnityEngine.Object.FindObjectOfType(typeof (MatchLoadingScreen)) as MatchLoadingScreen;
            if (this.screen == null)
            {
                Debug.Log("Can't Find MatchLoadingScreen");
            }

            this.bcd = UnityEngine.Object.FindObjectOfType(typeof (BattleCountDown)) as BattleCountDown;
            if (this.bcd == null)
            {
                Debug.Log("Can't Find BattleCountDown");
            }

            this.screen.Open(false);

            // The handler is registered before the ready request is sent, so the countdown reply
            // has a handler when it arrives.
            this.RegisterNetworkHandler();
            this.ReqReadyToBattle();
            // Training mode also shows the FindingMatch UI element.
            if (GameMode.CurrentGameMode == kGameMode.Training) {
                DoozyUI.UIManager.ShowUiElement("FindingMatch");
            }
        }

        public override void Exit() {
            this.screen.Close();
        }

        public override void Update()
        {}

        private void RegisterNetworkHandler()
        {
            PacketHandler.Instance.RegisterHandler(CustomEventCode.kNotiCountDown, this.OnNotiCountDown);
        }

        private void ReqReadyToBattle()
        {
            var rdyToBtlPacket = new GAPacket(CustomEventCode.kReadyToStartBattle);
            PhotonNetwork.Instance.Send(rdyToBtlPacket);
        }

        private void OnNotiCountDown(GAPacket packet)
        {
            var time = packet.GetInt(); // Count down time from server.
            Debug.Log("OnNotiCountDown: " + time.ToString());
            this.bcd.Open(time);
            // BattleScene's constructor assigns battle ids first. SetScene then exits this scene,
            // closing the loading screen, before BattleScene.Init runs.
            BattleSceneManager.Instance.SetScene(new BattleScene(time));

            Notification.Post("MATCH_READY");
        }

        private void OnNotiBattleCanceled(GAPacket packet)
        {
            Debug.Log("Battle is canceled by server!!!");
            Notification.Post("MATCH_CANCEL");
        }
    }
}
