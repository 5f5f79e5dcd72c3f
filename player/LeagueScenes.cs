// The main menu's league screen (board rows, timer, division), the league popups and the bulletin board (panel, post prefabs, popup handler), with the game's own components.
using System;
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using GA;
using GA.UI;
using GA.UI.League;
using Prirofen.Social.Bulletin;
using Prirofen.Tools.NetAssetManager;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The league screen (opened by the Leagues button), the bulletin board, the popups they open and their icons.</summary>
        public static void LeagueScreens(Transform canvas)
        {
            LeagueIcons();
            RegisterLeaguePrefabs();
            LeagueBoard(canvas);
            BulletinBoard(canvas);
        }

        static void LeagueIcons()
        {
            var icons = ScriptableObject.CreateInstance<IconResource>();
            icons.packageID = "league";
            icons.iconResourceList = new List<IconResource.Item>();
            foreach (var type in new[] { "league_result_placement_1", "league_result_placement_2", "league_result_placement_3", "league_result_placement_other", "ChestWood", "ChestSilver", "ChestGold", "ChestPlatinum" })
            {
                icons.iconResourceList.Add(new IconResource.Item { type = type, name = type, image = Art(type), alternateSprite = Art(type) });
            }
            AddIcons(icons);
        }

        /// <summary>The league board: rows of the player's league from a hidden row template, the division icon and name, the end timer, a back button.</summary>
        static void LeagueBoard(Transform canvas)
        {
            var screen = Ui("LeagueBoard", canvas, typeof(UIElement), typeof(GA.Analytic.ScreenTracker), typeof(Leaderboard));
            screen.SetActive(false);
            var element = screen.GetComponent<UIElement>();
            element.elementName = "LeagueBoard";
            Button("Leagues", canvas, () => element.Show(false));
            var tracker = screen.GetComponent<GA.Analytic.ScreenTracker>();
            tracker.screenID = "mainmenu_leagueboard";
            tracker.onSceneStart = true;
            tracker.onElementShow = true;

            var board = screen.GetComponent<Leaderboard>();
            board.element = element;
            board.LeagueName = Label("LeagueName", screen.transform, "");
            board.divisionIcon = Ui("Division", screen.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            board.leagueTimerObject = Ui("Timer", screen.transform, typeof(Text), typeof(Animator), typeof(TimerUpdate), typeof(ChestTimer));
            board.leagueTimerObject.SetActive(false);
            board.LeagueTimerScript = board.leagueTimerObject.GetComponent<ChestTimer>();
            board.LeagueTimerUpdate = board.leagueTimerObject.GetComponent<TimerUpdate>();
            board.leaderboardGrid = Ui("Grid", screen.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            board.leaderboardEntryPrefab = LeaderboardRow(screen.transform);
            Button("Back", screen.transform, () => element.Hide(false));
        }

        static GameObject LeaderboardRow(Transform parent)
        {
            var row = Ui("Row", parent, typeof(Image), typeof(leaderboardEntry)).GetComponent<leaderboardEntry>();
            row.rank = Label("Rank", row.transform, "");
            row.username = Label("Name", row.transform, "");
            row.score = Label("Score", row.transform, "");
            row.PlayerArrow = Picture("PlayerArrow", row.transform, "arrow_player");
            row.ChestWood = Picture("ChestWood", row.transform, "ChestWood");
            row.ChestSilver = Picture("ChestSilver", row.transform, "ChestSilver");
            row.ChestGold = Picture("ChestGold", row.transform, "ChestGold");
            row.ChestPlatinum = Picture("ChestPlatinum", row.transform, "ChestPlatinum");
            row.GoldImage = Picture("Gold", row.transform, "currency_Gold").GetComponent<Image>();
            row.GoldText = Label("GoldText", row.transform, "");
            row.GemImage = Picture("Gems", row.transform, "currency_Gems").GetComponent<Image>();
            row.GemText = Label("GemsText", row.transform, "");
            row.PositionUp = Picture("Up", row.transform, "arrow_up");
            row.PositionDown = Picture("Down", row.transform, "arrow_down");
            row.PositionSame = Picture("Same", row.transform, "arrow_same");
            row.PositionText = Label("Change", row.transform, "");
            foreach (var chest in new[] { row.ChestWood, row.ChestSilver, row.ChestGold, row.ChestPlatinum }) chest.SetActive(false);
            row.gameObject.SetActive(false);
            return row.gameObject;
        }

        static GameObject Picture(string name, Transform parent, string sprite)
        {
            var picture = Ui(name, parent, typeof(Image));
            picture.GetComponent<Image>().sprite = Art(sprite);
            return picture;
        }

        /// <summary>The bulletin board's panel (news and mail), the popup posts' handler and the net asset loader its images use.</summary>
        static void BulletinBoard(Transform canvas)
        {
            var panel = Ui("Bulletin", canvas, typeof(BulletinPanel)).GetComponent<BulletinPanel>();
            panel.content = Ui("Posts", panel.transform);
            panel.categories = new List<string> { "news", "mail" };
            new GameObject("BulletinPopups", typeof(GA.Social.Bulletin.BulletinPopupHandler));
            new GameObject("NetAssets", typeof(NetAssetManager));
        }

        /// <summary>A bulletin box: title, body and an image shown from the post's display items, and buttons that hand their id to the box.</summary>
        static BulletinBox PostBox(string name, Transform parent, params string[] buttons)
        {
            var box = Ui(name, parent, typeof(Image), typeof(BulletinBox)).GetComponent<BulletinBox>();
            var title = Ui("Title", box.transform, typeof(Text), typeof(BulletinText)).GetComponent<BulletinText>();
            var body = Ui("Body", box.transform, typeof(Text), typeof(BulletinText)).GetComponent<BulletinText>();
            var image = Ui("Image", box.transform, typeof(Image), typeof(IconImage), typeof(BulletinImage)).GetComponent<BulletinImage>();
            image.resourceLocation = "UI/Bulletin/Images";
            var reward = Ui("Reward", box.transform, typeof(Image), typeof(IconImage), typeof(BulletinImage)).GetComponent<BulletinImage>();
            var type = typeof(BulletinBox).GetNestedType("DisplayItemReference", System.Reflection.BindingFlags.NonPublic);
            var links = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var link in new[] { Tuple.Create("title", (BulletinDisplayItem)title), Tuple.Create("body", (BulletinDisplayItem)body), Tuple.Create("image", (BulletinDisplayItem)image), Tuple.Create("reward", (BulletinDisplayItem)reward) })
            {
                var reference = Activator.CreateInstance(type);
                type.GetField("itemId").SetValue(reference, link.Item1);
                type.GetField("displayItem").SetValue(reference, link.Item2);
                links.Add(reference);
            }
            Set(box, "displayItemLinks", links);
            foreach (var id in buttons)
            {
                var button = Button(id, box.transform, null);
                Label("Text", button.transform, id);
                Engine.Wire(button.onClick, box, "ButtonClicked", id);
            }
            return box;
        }

        static void RegisterLeaguePrefabs()
        {
            Engine.RegisterResource(BulletinPanel.resourceLocation + "/BulletinNews", () => Engine.Prefab(() => PostBox("BulletinNews", null, "ok", "more").gameObject));
            Engine.RegisterResource(BulletinPanel.resourceLocation + "/BulletinMail", () => Engine.Prefab(() => PostBox("BulletinMail", null, "claim", "delete").gameObject));

            RegisterPopup("PopupLeagueResult", (body, observer) =>
            {
                var result = body.GetComponent<PopupLeagueResult>();
                result.popupObserver = observer;
                result.bulletinBox = PostBox("Result", body.transform);
                var claim = Button("Claim", body.transform, null);
                Label("Text", claim.transform, "Claim");
                Engine.Wire(claim.onClick, result.bulletinBox, "ButtonClicked", "claim");
                Engine.Wire(claim.onClick, observer, "BackClose");
            }, typeof(PopupLeagueResult));

            RegisterPopup("PopupLeaguePlacement", (body, observer) =>
            {
                var placement = body.GetComponent<PopupLeaguePlacement>();
                placement.popupObserver = observer;
                placement.animator = body.GetComponent<Animator>();
                placement.content = Ui("Content", body.transform).GetComponent<RectTransform>();
                placement.placementEntryPrefab = PlacementEntry(body.transform);
                placement.scrollBlock = Ui("ScrollBlock", body.transform);
                placement.scrollArrowsDisplay = Ui("ScrollArrows", body.transform);
                placement.userRewardBulletinBox = PostBox("Reward", body.transform);
                var claim = Button("Claim", body.transform, null);
                placement.claimButtonText = Label("Text", claim.transform, "");
                Engine.Wire(claim.onClick, placement.userRewardBulletinBox, "ButtonClicked", "claim");
                Engine.Wire(claim.onClick, observer, "BackClose");
                Wired("Skip", body.transform, placement, "SkipButton");
            }, typeof(PopupLeaguePlacement), typeof(Animator));
        }

        static GameObject PlacementEntry(Transform parent)
        {
            var entry = Ui("Entry", parent, typeof(CanvasGroup), typeof(PopupLeaguePlacementEntry)).GetComponent<PopupLeaguePlacementEntry>();
            entry.canvasGroup = entry.GetComponent<CanvasGroup>();
            entry.placementImage = Ui("Placement", entry.transform, typeof(Image)).GetComponent<Image>();
            entry.placementText = Label("Rank", entry.transform, "");
            entry.nameText = Label("Name", entry.transform, "");
            entry.scoreText = Label("Score", entry.transform, "");
            entry.userIndicatorObjects = new[] { Picture("You", entry.transform, "arrow_player") };
            entry.gameObject.SetActive(false);
            return entry.gameObject;
        }
    }
}
