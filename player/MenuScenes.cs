// The main menu's navigation, currency and prestige HUD, arena card popup, badges, timers and background, with the game's own components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DoozyUI;
using GA;
using GA.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        public static readonly string[] NavigationScreens = { "Store", "Collection", "Battle", "League" };
        public const string LockedScreen = "League";

        /// <summary>The main menu's own objects: icons, background, HUD, navigation, arena button, badges.</summary>
        public static void Menu(Transform canvas)
        {
            RegisterMenuResources();
            Icons();
            Ui("Background", canvas, typeof(BGVisualChanger));
            var menu = Ui("Menu", canvas, typeof(MainMenu), typeof(MainMenuBattleUI));
            var tutorial = Button("TutorialBattle", menu.transform, null);
            tutorial.gameObject.SetActive(false);
            menu.GetComponent<MainMenuBattleUI>().tutorialBattleButton = tutorial;
            Wired("Quit", menu.transform, menu.GetComponent<MainMenu>(), "Quit");

            Hud(canvas);
            Navigation(canvas);

            var arena = Button("Arena", canvas, null).gameObject.AddComponent<ArenaOpenPopUp>();
            Label("Text", arena.transform, "Arena");
            Engine.Wire(arena.GetComponent<Button>().onClick, arena, "OnArenaClicked");
        }

        static void Icons()
        {
            var icons = ScriptableObject.CreateInstance<IconResource>();
            icons.packageID = "ui";
            icons.iconResourceList = new List<IconResource.Item>();
            Action<string, string> add = (type, alternate) => icons.iconResourceList.Add(new IconResource.Item { type = type, name = type, image = Art(type), alternateSprite = Art(alternate) });
            add("button_navigation", "button_navigation_selected");
            for (int i = 0; i <= 5; i++) add("division_" + i, "division_" + i + "_glow");
            for (int i = 1; i <= 3; i++) add("arena_" + i, "arena_" + i + "_platform");
            foreach (var mount in new[] { "Bear", "Boar", "Wolf" }) add(mount, mount);
            AddIcons(icons);
        }

        static void Hud(Transform canvas)
        {
            var hud = Ui("Hud", canvas, typeof(CurrencyMonitor), typeof(PrestigeBarMonitor), typeof(DivisionRank));
            var currency = hud.GetComponent<CurrencyMonitor>();
            currency.animationName = "CurrencyBounce";
            foreach (var type in new[] { CurrencyType.Gold, CurrencyType.Gems })
            {
                var text = Ui(type.ToString(), hud.transform, typeof(Text), typeof(Animator));
                currency.currencylist.Add(new CurrencyMonitor.CurrencyTypeItem { type = type, text = text.GetComponent<Text>(), myAnimator = text.GetComponent<Animator>() });
            }

            var prestige = hud.GetComponent<PrestigeBarMonitor>();
            prestige.textPrestigeAmount = Label("Prestige", hud.transform, "");
            prestige.divisionIcon = Ui("Division", hud.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            prestige.divisionIconGlow = Ui("DivisionGlow", hud.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            prestige.arenaIcon = Ui("ArenaIcon", hud.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            prestige.chestPlatformIcons = new[] { Ui("ChestPlatform", hud.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>() };

            var rank = hud.GetComponent<DivisionRank>();
            rank.divisionNameText = Label("DivisionName", hud.transform, "");
            rank.translate = true;
        }

        /// <summary>The bottom bar: each button sends its Doozy game event, and every button's triggers hand each event to it.</summary>
        static void Navigation(Transform canvas)
        {
            var bar = Ui("Navigation", canvas);
            var buttons = new List<MainMenuNavigationButton>();
            foreach (var screen in NavigationScreens)
            {
                var gameEvent = "Goto_" + screen;
                var go = Ui(screen, bar.transform, typeof(Image), typeof(Button), typeof(ImageMaterialHelper), typeof(MainMenuNavigationButton));
                go.GetComponent<Button>().onClick.AddListener(() => UIManager.SendGameEvent(gameEvent));
                var nav = go.GetComponent<MainMenuNavigationButton>();
                nav.button = go.GetComponent<Button>();
                nav.buttonImage = go.GetComponent<Image>();
                nav.buttonMaterialHelper = go.GetComponent<ImageMaterialHelper>();
                nav.iconImage = Ui("Icon", go.transform, typeof(Image), typeof(ImageMaterialHelper)).GetComponent<Image>();
                nav.iconImage.sprite = Art("icon_" + screen.ToLowerInvariant());
                nav.iconMaterialHelper = nav.iconImage.GetComponent<ImageMaterialHelper>();
                var locked = new Material(null) { name = "Grayscale" };
                Set(nav.buttonMaterialHelper, "applyMaterial", locked);
                Set(nav.iconMaterialHelper, "applyMaterial", locked);
                nav.lockedOverlay = Ui("Locked", go.transform, typeof(Image));
                nav.lockedOverlay.GetComponent<Image>().sprite = Art("lock");
                nav.lockedOverlay.SetActive(false);
                nav.selectEvents = new[] { gameEvent };
                nav.deselectEvents = Array.ConvertAll(Array.FindAll(NavigationScreens, s => s != screen), s => "Goto_" + s);
                nav.startSelected = screen == "Battle";
                buttons.Add(nav);
            }
            foreach (var nav in buttons)
            {
                foreach (var screen in NavigationScreens)
                {
                    var trigger = nav.gameObject.AddComponent<UITrigger>();
                    trigger.gameEvent = "Goto_" + screen;
                    Engine.Wire(trigger.onTriggerEvent, nav, "ProcessDoozyEvent", trigger.gameEvent);
                }
            }
            buttons.Find(b => b.name == LockedScreen).SetLockedStatus(true);

            var collection = buttons.Find(b => b.name == "Collection").gameObject;
            var badge = Ui("Badge", collection.transform, typeof(Image), typeof(NotificationIcon)).GetComponent<NotificationIcon>();
            badge.GetComponent<Image>().sprite = Art("badge_new");
            Set(badge, "notificationImage", badge.GetComponent<Image>());
            Set(badge, "listeningEvents", new List<string> { "UPDATE_ITEM" });
            var check = typeof(NotificationIcon).GetNestedType("NewTagCheck", BindingFlags.NonPublic);
            var checks = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(check));
            foreach (var mount in new[] { "Bear", "Boar", "Wolf" })
            {
                object item = Activator.CreateInstance(check);
                check.GetField("category").SetValue(item, "tags_mounts");
                check.GetField("value").SetValue(item, mount);
                checks.Add(item);
            }
            Set(badge, "newTaggerList", checks);
        }

        static void RegisterMenuResources()
        {
            for (int arena = 1; arena <= 2; arena++)
            {
                var name = "MainMenu_BG_" + arena;
                Engine.RegisterResource("MainMenuBG/" + name, () => Engine.Prefab(() =>
                {
                    var bg = Ui(name, null, typeof(Image));
                    Ui("Clouds", bg.transform, typeof(Animator));
                    return bg;
                }));
            }

            RegisterPopup("PopupArenaMenu", (body, observer) =>
            {
                var scroll = Ui("Arenas", body.transform, typeof(ScrollRect), typeof(SnapingScrollContent));
                var content = scroll.GetComponent<SnapingScrollContent>();
                content.scrollRect = scroll.GetComponent<ScrollRect>();
                content.pageCount = 3;
                for (int arena = 1; arena <= 3; arena++) ArenaCard(arena, scroll.transform, observer, content);
                Wired("Close", body.transform, observer, "BackClose");
            });
        }

        static void ArenaCard(int arena, Transform parent, PopupObserver observer, SnapingScrollContent content)
        {
            const int drops = 3, divisions = 2;
            var go = Ui("Arena" + arena, parent, typeof(ArenaPopupCard));
            var card = go.GetComponent<ArenaPopupCard>();
            card.observer = observer;
            card.index = arena;
            card.content = content;
            card.title = Label("Title", go.transform, "");
            card.arenaIcon = Ui("Icon", go.transform, typeof(Image)).GetComponent<Image>();
            card.prestige = Label("Prestige", go.transform, "");
            card.goldPerBattle = Label("GoldPerBattle", go.transform, "");

            card.dropImages = new Image[drops];
            card.dropImageGlow = new Image[drops];
            card.dropSelectedImages = new Image[drops];
            card.dropPotionContainers = new GameObject[drops];
            card.dropPotionImages = new Image[drops];
            card.dropPotionGlows = new Image[drops];
            for (int i = 0; i < drops; i++)
            {
                var drop = Button("Drop" + i, go.transform, null);
                Engine.Wire(drop.onClick, card, "OnDropClick", i.ToString());
                card.dropImages[i] = drop.GetComponent<Image>();
                card.dropImageGlow[i] = Ui("Glow", drop.transform, typeof(Image)).GetComponent<Image>();
                card.dropSelectedImages[i] = Ui("Selected", drop.transform, typeof(Image)).GetComponent<Image>();
                card.dropPotionContainers[i] = Ui("Potion", drop.transform);
                card.dropPotionImages[i] = Ui("Image", card.dropPotionContainers[i].transform, typeof(Image)).GetComponent<Image>();
                card.dropPotionGlows[i] = Ui("Glow", card.dropPotionContainers[i].transform, typeof(Image)).GetComponent<Image>();
            }
            card.dropTooltip = Ui("DropTooltip", go.transform, typeof(UIElement), typeof(CanvasGroup));
            card.dropTooltipTitle = Label("Title", card.dropTooltip.transform, "");
            card.dropTooltipText = Label("Text", card.dropTooltip.transform, "");

            card.divImages = new Image[divisions];
            card.divImageGlow = new Image[divisions];
            for (int i = 0; i < divisions; i++)
            {
                var division = Button("Division" + i, go.transform, null);
                Engine.Wire(division.onClick, card, "OnDivisionClick", i.ToString());
                card.divImages[i] = division.GetComponent<Image>();
                card.divImageGlow[i] = Ui("Glow", division.transform, typeof(Image)).GetComponent<Image>();
            }
            card.divisionTooltip = Ui("DivisionTooltip", go.transform, typeof(UIElement), typeof(CanvasGroup));
            card.goldDrops = Label("GoldChest", card.divisionTooltip.transform, "");
            card.silverDrops = Label("SilverChest", card.divisionTooltip.transform, "");

            card.fbCardCollection = Ui("Friends", go.transform).transform;
            card.fbImage = Ui("Friend", go.transform, typeof(Image)).GetComponent<Image>();
            card.fbImage.gameObject.SetActive(false);
            card.fbNoneText = Label("NoFriends", go.transform, "No friends here yet").gameObject;
            Wired("Invite", go.transform, card, "InviteFriends");
        }
    }
}
