// The online battle's objects: the battle buttons and matchmaking popups of MainMenu, MatchLoadingScene and BattleScene.
using System.Linq;
using DoozyUI;
using GA;
using GA.Bot;
using GA.Network;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>A Doozy element that starts hidden (its content switched off), named as the game shows it.</summary>
        static GameObject Element(string name, Transform parent, params System.Type[] components)
        {
            var go = Ui(name, parent, typeof(UIElement));
            var element = go.GetComponent<UIElement>();
            element.elementName = name;
            element.startHidden = true;
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        /// <summary>MainMenu's battle buttons (ranked, casual, coming soon), the cancel button and the matchmaking popups.</summary>
        public static void NetworkMainMenu(Transform canvas)
        {
            var battle = Ui("Battle", canvas);
            var ranked = Button("Ranked", battle.transform, null).gameObject.AddComponent<BattleButton>();
            var casual = Button("Casual", battle.transform, null).gameObject.AddComponent<CasualBattleButton>();
            var soon = Button("ComingSoon", battle.transform, null).gameObject.AddComponent<ComingSoonBattleButton>();
            var controller = battle.AddComponent<BattleButtonController>();
            Set(controller, "BattleButtons", new BattleButtonBase[] { ranked, casual, soon });
            Set(controller, "leftArrow", Wired("Left", battle.transform, controller, "OnClicked_LeftArrow"));
            Set(controller, "RightArrow", Wired("Right", battle.transform, controller, "OnClicked_RightArrow"));
            controller.BattleButton = Wired("Play", battle.transform, controller, "ValidateGSVersionForBattle");
            controller.CancelButton = Wired("Cancel", battle.transform, controller, "OnClicked_CancelButton");

            var background = Element("Popup/BackgroundMatchmaking", canvas, typeof(BackgroundMatchmakingPopup)).GetComponent<BackgroundMatchmakingPopup>();
            background.ConnectingText = Label("Text", background.transform, "");
            background.SearchingImage = Ui("Searching", background.transform, typeof(Image)).GetComponent<Image>();
            background.doozyElement = background.GetComponent<UIElement>();

            var starting = Element("Popup/GameStarting", canvas, typeof(PopupGameStarting)).GetComponent<PopupGameStarting>();
            starting.bannerText = Label("Banner", starting.transform, "");
            Engine.Wire(starting.GetComponent<UIElement>().onInAnimationsStart, starting, "OnOpen");
            Engine.Wire(starting.GetComponent<UIElement>().onOutAnimationsStart, starting, "OnClose");

            var connecting = Element("Popup/ConnectingPlayers", canvas, typeof(ConnectingToPlayers)).GetComponent<ConnectingToPlayers>();
            connecting.MatchedPlayersText = Label("Players", connecting.transform, "");
            connecting.TimeText = Label("Time", connecting.transform, "");
            connecting.Dots = Label("Dots", connecting.transform, "").gameObject.AddComponent<LoadingDots>();
            connecting.Dots.dotsText = connecting.Dots.GetComponent<Text>();
            connecting.CancelButton = Button("Cancel", connecting.transform, null);
            connecting.EnteringTrainingButton = Button("Training", connecting.transform, null);
            Engine.Wire(connecting.GetComponent<UIElement>().onInAnimationsStart, connecting, "OnOpen");
            Engine.Wire(connecting.GetComponent<UIElement>().onOutAnimationsFinish, connecting, "OnClose");

            RegisterPopup("PopupCasualBattleNotice", (body, observer) =>
            {
                var notice = body.GetComponent<CasualBattleNoticePopup>();
                notice.popupObserver = observer;
                Label("Message", body.transform, "Casual battles do not change your prestige.");
                Wired("Ok", body.transform, notice, "Close");
            }, typeof(CasualBattleNoticePopup));
        }

        /// <summary>The match loading screen: its bar loads BattleScene.</summary>
        public static void MatchLoadingScene()
        {
            var canvas = Ui("Canvas", null, typeof(Canvas));
            var loading = Ui("Loading", canvas.transform, typeof(MatchMakingLoadingBar)).GetComponent<MatchMakingLoadingBar>();
            loading.LoadingSliderFill = Ui("Slider", loading.transform, typeof(Slider)).GetComponent<Slider>();
            loading.StartLoading("BattleScene");
        }

        /// <summary>The online arena's network objects: ping display, players' join screen, disconnect notice, finding-match screen, the network entities and the battle's frame.</summary>
        public static void BattleScene()
        {
            var slots = MountSlots();
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(MountCamera));
            camera.tag = "MainCamera";
            camera.GetComponent<MountCamera>().shakeEventData = ShakeData();
            new GameObject("NetworkPing", typeof(NetworkPing));
            new GameObject("NetworkEntityManager", typeof(NetworkEntityManager));
            AnalyticsHub();
            var canvas = Ui("Canvas", null, typeof(Canvas)).transform;

            var ping = Ui("Ping", canvas, typeof(PingDisplayUI)).GetComponent<PingDisplayUI>();
            ping.panel = ping.gameObject;
            ping.valueLabel = Label("Value", ping.transform, "");
            ping.valueLabelAvg = Label("Average", ping.transform, "");
            ping.borderImage = Ui("Border", ping.transform, typeof(Image)).GetComponent<Image>();
            ping.statusImages = new[] { "Good", "Fair", "Poor" }.Select(n => Ui(n, ping.transform, typeof(Image)).GetComponent<Image>()).ToArray();
            ping.thresholds = new[] { 300f, 150f, 80f };
            ping.colors = new[] { Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green };

            Element("PlayersJoin", canvas, typeof(PlayersJoinScreen));

            DisconnectClose(canvas).AddComponent<DisconnectNotification>();

            var finding = Element("FindingMatch", canvas, typeof(FindingMatch)).GetComponent<FindingMatch>();
            finding.matchInfo = Label("Info", finding.transform, "Finding match");
            finding.CancelButton = Button("Cancel", finding.transform, null);

            Engine.RegisterResource("bots/bot1", () => Engine.Prefab(() => new GameObject("bot1", typeof(NetworkEntity), typeof(CharacterController), typeof(BotTest))));
            BattleFrame(canvas, slots);
        }
    }
}
