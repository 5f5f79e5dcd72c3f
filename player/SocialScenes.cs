// The main menu's social panel (friends, online count, invite and invite rewards) and the new division popup shown at the end of a battle, with the game's own components.
using System.Collections.Generic;
using DoozyUI;
using GA;
using GA.Social;
using Prirofen.Social.Platform;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The invite reward tiers of the social panel's invite document (friends invited for each reward).</summary>
        const string InviteRewardTable = "{\"rewardTable\":[{\"id\":\"invite_1\",\"friendsRequired\":1,\"rewardId\":\"invite_reward_1\"},{\"id\":\"invite_5\",\"friendsRequired\":5,\"rewardId\":\"invite_reward_5\"}]}";

        /// <summary>The social panel: the platform login button, the friends list from a hidden friend box template with the online/total count, the invite and claim buttons and the invite text.</summary>
        public static SocialPanel SocialPanel(Transform canvas)
        {
            if (SocialManager.inviteDocument.customJSON == null) SocialManager.inviteDocument.customJSON = InviteRewardTable;

            var panel = Ui("SocialPanel", canvas, typeof(SocialPanel)).GetComponent<SocialPanel>();
            panel.onlineStatusImage = Ui("Status", panel.transform, typeof(Image)).GetComponent<Image>();
            panel.onlineImage = Art("social_online");
            panel.offlineImage = Art("social_offline");
            panel.loginButton = Button("Login", panel.transform, () => SocialManager.Get.Login(signedIn => panel.SendMessage("Init")));
            panel.socialControl = Ui("Friends", panel.transform);
            panel.friendsOnlineCount = Label("OnlineCount", panel.socialControl.transform, "");
            panel.contentContainer = Ui("Content", panel.socialControl.transform, typeof(VerticalLayoutGroup));

            var box = Ui("FriendBox", panel.contentContainer.transform, typeof(SocialFriendBox)).GetComponent<SocialFriendBox>();
            box.friendIcon = Ui("Icon", box.transform, typeof(Image)).GetComponent<Image>();
            box.friendName = Label("Name", box.transform, "");
            box.onlineStatus = Ui("Online", box.transform, typeof(Toggle)).GetComponent<Toggle>();
            box.onlineStatus.graphic = Ui("Check", box.onlineStatus.transform, typeof(Image)).GetComponent<Image>();
            panel.template = box;

            panel.inviteFriendCountText = Label("InviteText", panel.transform, "");
            panel.inviteButton = Button("Invite", panel.transform, null);
            Engine.Wire(panel.inviteButton.onClick, panel, "InviteFriends");
            panel.claimRewardButton = Button("Claim", panel.transform, null);
            Engine.Wire(panel.claimRewardButton.onClick, panel, "ClaimInviteReward");
            return panel;
        }

        /// <summary>The new division popup (Doozy element "NewDivision", hidden): old and new division, the arena, the arena's drops and a continue button that closes it.</summary>
        public static NewDivisionPopup NewDivisionPopup(Transform canvas)
        {
            var go = Ui("NewDivision", canvas, typeof(UIElement), typeof(Animator));
            var element = go.GetComponent<UIElement>();
            element.elementName = "NewDivision";
            var popup = go.AddComponent<NewDivisionPopup>();
            popup.UiElement = element;
            popup.animator = go.GetComponent<Animator>();
            System.Func<string, Image> pic = name => Ui(name, go.transform, typeof(Image)).GetComponent<Image>();
            popup.divGlowPrev = pic("DivisionPrevGlow");
            popup.divImagePrev = pic("DivisionPrev");
            popup.divGlowNew = pic("DivisionNewGlow");
            popup.divImageNew = pic("DivisionNew");
            popup.arenaGlow = pic("ArenaGlow");
            popup.arenaImage = pic("Arena");
            popup.DivisionText = Label("DivisionText", go.transform, "");
            popup.ArenaText = Label("ArenaText", go.transform, "");
            var drops = Ui("Drops", go.transform, typeof(HorizontalLayoutGroup));
            var containers = new List<DropDisplayContainer>();
            for (int i = 0; i < 3; i++)
            {
                var drop = Ui("Drop" + i, drops.transform, typeof(DropDisplayContainer)).GetComponent<DropDisplayContainer>();
                drop.mountContainer = Ui("Mount", drop.transform);
                drop.mountImage = Ui("Image", drop.mountContainer.transform, typeof(Image)).GetComponent<Image>();
                drop.potionContainer = Ui("Potion", drop.transform);
                drop.potionImage = Ui("Image", drop.potionContainer.transform, typeof(Image)).GetComponent<Image>();
                containers.Add(drop);
            }
            popup.dropDisplayContainers = containers.ToArray();
            Engine.Wire(Button("Continue", go.transform, null).onClick, popup, "Close");
            element.Hide(true);
            return popup;
        }
    }
}
