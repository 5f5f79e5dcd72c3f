using GA;
using GA.UI;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Gamesparks.Modules.Inventory;
using Prirofen.Social.Platform;
using GA.Social;
using Prirofen.Social;
using Prirofen.Gamesparks.Modules.Player;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Prirofen.Extensions;
using GameSparks.Api.Responses;

/// <summary>
/// Script attached to the caard in the Arena popup, that controlls the card behaviour after
/// a battle type card has been clicked. Without or without activating a battle with clicking the play
/// game button
/// </summary>
public class ArenaPopupCard : MonoBehaviour
{
    //The reference to the popup observer, used to receive data
    public PopupObserver observer;
    // index of the card
    public int index;
    // reference for the card's title text
    public Text title;
    // title for prestige of player
    public Text prestige;
    // Card's icon image
    public Image arenaIcon;
    // reference to the text where the gold gained per battle is written
    public Text goldPerBattle;
    // All arena reward images to be used. It's up to the designer to balance
    // the number of drop slots and the place references as the patch code does not
    // consider such different designs (maybe something to change in the future).
    public Image[] dropImages;
    // the glow images to be used when highlighting reward
    public Image[] dropImageGlow;
    // the images of the potions for slot 4 (may not be visible)
    public Image[] dropPotionImages;
    // glows for potions
    public Image[] dropPotionGlows;
    // Potion containers (to control their activation)
    public GameObject[] dropPotionContainers;
    // images of mounts / potions for selected slot
    public Image[] dropSelectedImages;
    // All division images that can be assigned to the card
    public Image[] divImages;
    // All division image glows that can be assigned to the card
    public Image[] divImageGlow;
    // The info GO for the drops in the card
    public GameObject dropTooltip;
    // Title 
    public Text dropTooltipTitle;
    // text reference where the mount's drop description is written
    public Text dropTooltipText;
    // Info GO for individual division item
    public GameObject divisionTooltip;
    // reference to the text where the amount of bonus gold drops is listed
    public Text goldDrops;
    // reference to the text where the amount of bonus silver drops is listed
    public Text silverDrops;
    // Scroll view to control the battle reward buttons
    public SnapingScrollContent content;
    /// <summary>
    /// The card that displays facebook friends
    /// </summary>
    [Header("The facebook friends card")]
    public Image fbImage;
    public Transform fbCardCollection;
    public GameObject fbNoneText;

    // currently selected division index
    private int selectedDivisionIndex = -1;
    // currently selected drop index
    private int selectedDropIndex = -1;
    // num of active reward images
    private int numActiveImages;
    // list of drop pairs. They are in format [ arenaReward, iteminfoName ]
    private string[] drops;
    // divisions contained in the list
    private int[] divisions;
    // numberic id of the currently selected division
    private int selectedDivision;

    private int numPotions;
    private int numMounts;

    // txt of the division name on the card, at index 0.
    private string divisionName;

    // index of gold chest drop list
    private int goldIndex = -1;
    // index of silver chest drop list
    private int silverIndex = -1;

    //Dicitonary of all potion keys (for readability)
    private Dictionary<string, string> potionKeys;

    /// <summary>
    /// The chest indexes must be found before init, because init selects a division and
    /// showDivisionTooltip reads goldIndex and silverIndex.
    /// </summary>
    void Start()
    {
        findGoldAndSilverIndexes();
        init();
    }

    /// <summary>
    /// Maps a drop id plus "_name" or "_desc" to its key under "items/". A potion drop missing from
    /// this table makes showPotionDropTooltip throw KeyNotFoundException.
    /// </summary>
    void Awake()
    {
        potionKeys = new Dictionary<string, string>();

        potionKeys.Add("speed_potion_name", "movespeedup_name");
        potionKeys.Add("speed_potion_desc", "movespeedup_description");

        potionKeys.Add("reset_potion_name", "resetcooldown_name");
        potionKeys.Add("reset_potion_desc", "resetcooldown_description");

        potionKeys.Add("teleport_potion_name", "teleport_name");
        potionKeys.Add("teleport_potion_desc", "teleport_description");

        potionKeys.Add("health_regen_potion_name", "heal_name");
        potionKeys.Add("health_regen_potion_desc", "heal_description");

        potionKeys.Add("damage_potion_name", "bonusdamage_name");
        potionKeys.Add("damage_potion_desc", "bonusdamage_description");

        potionKeys.Add("invulnerability_potion_name", "invulnerability_name");
        potionKeys.Add("invulnerability_potion_desc", "invulnerability_description");
    }

    void init()
    {
        // scroll to selected division's reward
        int prest = PlayerCloud.GetPrestigeCurrentRank("free_for_all");
        // The scroll position is one less than this value; a result of 3 scrolls to position 2.
        int index = ArenaByDivision.GetData(prest);

        content.setPosition(index - 1);

        // Everything below reads divisions[0], so this arena needs at least one division.
        divisions = getRelevantDivisions();
        title.text = ("Arena_popup/arena_" + this.index + "_name").Translate();

        //Load the arena division picture sprite
        arenaIcon.sprite = IconResourceContainer.Get.GetItem("arena_" + this.index).image;

        // The drop list always comes from the card's first division, whichever division is
        // selected.
        List<string> mounts = MetaCloud.GetPrestigeRankBeastDrops(divisions[0]);
        List<string> reds = MetaCloud.GetPrestigeRankPotionDrops(divisions[0]);

        numMounts = mounts.Count;
        numPotions = reds.Count;

        // Mounts fill the front of the list and potions the rest. Any index at or past numMounts
        // is treated as a potion.
        drops = new string[mounts.Count + reds.Count];
        for (int i = 0; i < drops.Length; i++)
        {
            if (i < mounts.Count)
            {
                drops[i] = mounts[i];
                // dropPotionContainers needs at least drops.Length entries.
                dropPotionContainers[i].SetActive(false);
            }
            else
            {
                drops[i] = reds[i - mounts.Count];
                dropPotionContainers[i].SetActive(true);
            }
        }

        numActiveImages = drops.Length;

        // The glow, potion, container and selected-image arrays must each hold at least
        // dropImages.Length entries, because they are indexed in step with it.
        for (int i = 0; i < dropImages.Length; i++)
        {
            if (i < drops.Length)
            {
                dropImages[i].gameObject.SetActive(true);
                dropImages[i].sprite = IconResourceContainer.Get.GetItem(drops[i]).image;
                dropImageGlow[i].sprite = dropImages[i].sprite;

                // activeInHierarchy is also false while any parent is inactive; in that case the
                // potion sprite is left unchanged.
                if (dropPotionContainers[i].activeInHierarchy)
                {
                    dropPotionImages[i].sprite = dropImages[i].sprite;
                }
            }
            else
            {
                dropImages[i].gameObject.SetActive(false);
                dropPotionContainers[i].SetActive(false);
            }

            dropImageGlow[i].gameObject.SetActive(false);
            dropPotionGlows[i].gameObject.SetActive(false);

            dropSelectedImages[i].gameObject.SetActive(false);
        }

        // With selectedDropIndex still -1, clicking 0 opens the first drop instead of toggling it
        // off. In both branches the tooltip alpha is forced to 1 after 0.5 s.
        if (drops.Length > 0)
        {
            OnDropClick(0);

            Invoke("fixDropCanvasAlpha", 0.5f);
        } else
        {
            // coming soon stuff
            dropTooltipText.text = ScriptLocalization.Get("Arena_popup/coming_soon");
            dropTooltipTitle.text = string.Empty;

            Invoke("fixDropCanvasAlpha", 0.5f);
        }

        for (int i = 0; i < divImages.Length; i++)
        {
            if (i < divisions.Length)
            {
                divImages[i].sprite = IconResourceContainer.Get.GetItem("division_" + divisions[i]).image;
                divImageGlow[i].sprite = divImages[i].sprite;

                divImageGlow[i].gameObject.SetActive(false);
                // Index 0 is selected first. A later division matching the player's rank then
                // takes over, because clicking a different index switches the selection rather
                // than toggling it.
                if (prest == divisions[i])
                {
                    OnDivisionClick(i);
                    Invoke("fixDivCanvasAlpha", 0.5f);
                } else if (i == 0)
                {
                    OnDivisionClick(i);
                    Invoke("fixDivCanvasAlpha", 0.5f);
                }
            }
            else
            {
                divImages[i].gameObject.SetActive(false);
            }
        }

        populateFriendsSection();
    }

    void fixDivCanvasAlpha()
    {
        CanvasGroup cg = divisionTooltip.GetComponent<CanvasGroup>();

        if(cg != null)
        {
            cg.alpha = 1;
        }
    }

    void fixDropCanvasAlpha()
    {
        CanvasGroup cg = dropTooltip.GetComponent<CanvasGroup>();

        if(cg != null)
        {
            cg.alpha = 1;
        }
    }

    /// <summary>
    /// Method to populate the friend's paenl on the list
    /// </summary>
    private void populateFriendsSection()
    {
        var invenCount = 0;
        var friends = SocialManager.GetFriends();
        foreach (var facebookFriend in friends)
        {
            int prestige = facebookFriend.gameData.prestigeWallet["free_for_all"].prestige;
            int friendRank = MetaCloud.GetPrestigeRank("free_for_all", prestige);

            // Check for cards that are in the current card rank
            if (friendRank >= divisions[0] && friendRank <= divisions[divisions.Length - 1])
            {
                Image image = Instantiate(fbImage, fbCardCollection);
                image.sprite = facebookFriend.portrait;
                image.gameObject.SetActive(true);
                invenCount++;
            }
        }

        //If the card is empty, make it inactive (but keep it in the view)
        if (invenCount <= 0)
        {
            fbCardCollection.gameObject.SetActive(false);
            fbNoneText.SetActive(true);
        }else
        {
            fbNoneText.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the table positions, not the values, of the first run of entries equal to this
    /// card's index. For table [1,1,2,2,2,3] and index 2 the result is {2,3,4}. Any later run of
    /// the same value is ignored.
    /// </summary>
    private int[] getRelevantDivisions()
    {
        List<int> arenas = MetaCloud.gs_mdo.GetIntList("prestige_arena_table");

        int startIndex = -1;
        int endIndex = -1;

        for (int i = 0; i < arenas.Count; ++i)
        {
            if (startIndex < 0)
            {
                if (arenas[i] == this.index)
                {
                    startIndex = i;
                }
            }
            else if (arenas[i] != this.index)
            {
                endIndex = i;
                break;
            }
        }

        // A run that reaches the end of the table closes at arenas.Count.
        if (endIndex < 0)
        {
            endIndex = arenas.Count;
        }

        int[] divs = new int[endIndex - startIndex];
        for (int i = startIndex, up = 0; i < endIndex; ++i, ++up)
        {
            divs[up] = i;
        }

        return divs;
    }

    public void OnDropClick(int ind)
    {
        // Clicks on slots past the active drops are ignored.
        if (ind < numActiveImages)
        {
            for (int i = 0; i < dropImageGlow.Length; i++)
            {
                dropImageGlow[i].gameObject.SetActive(false);
                dropPotionGlows[i].gameObject.SetActive(false);
                dropSelectedImages[i].gameObject.SetActive(false);
            }

            // Clicking the selected drop again deselects it and hides the tooltip.
            if (ind == selectedDropIndex)
            {
                hideDropTooltip(ind);
                selectedDropIndex = -1;
            }
            else
            {
                showDropTooltip(ind);
                selectedDropIndex = ind;
                dropImageGlow[ind].gameObject.SetActive(true);
                dropPotionGlows[ind].gameObject.SetActive(true);
                dropSelectedImages[ind].gameObject.SetActive(true);
            }
        }
    }

    void showDropTooltip(int ind)
    {
        dropTooltip.GetComponent<DoozyUI.UIElement>().Show(false);

        if (ind >= numMounts)
        {
            showPotionDropTooltip(ind);
        }
        else
        {
            showMountDropTooltip(ind);
        }
    }

    void showMountDropTooltip(int ind)
    {
        // Mount ids are lowercased to build the "beasts/" localization keys.
        string descriptionKey = "beasts/" + drops[ind].ToLower() + "_description";
        dropTooltipText.text = ScriptLocalization.Get(descriptionKey);

        string nameKey = "beasts/" + drops[ind].ToLower() + "_name";
        dropTooltipTitle.text = ScriptLocalization.Get(nameKey);
    }

    void showPotionDropTooltip(int ind)
    {
        string key = drops[ind];

        // The drop id must be a potionKeys key once "_desc" is appended.
        string desKey = "items/" + potionKeys[key + "_desc"].ToLower();

        List<InventoryItem> batCons = ConsumableModule.GetBattleConsumables();
        // Item ids are compared in lowercase. Find returns null when no battle consumable matches.
        InventoryItem item = batCons.Find((InventoryItem x) => x.ItemId == key.ToLower());

        ConsumableBattleItem baseItem = ConsumableModule.GetInfoItem(item.IndexId);

        // The duration comes from skill level 1 and fills the {0} slot of the description.
        float potionDuration = SkillTable.GetData(baseItem.skill_id, 1).effect_duration;

        dropTooltipText.text = string.Format(ScriptLocalization.Get(desKey), potionDuration);

        string nameKey = "items/" + potionKeys[key + "_name"].ToLower();
        dropTooltipTitle.text = ScriptLocalization.Get(nameKey);
    }

    void hideDropTooltip(int ind)
    {
        dropTooltip.GetComponent<DoozyUI.UIElement>().Hide(false);
    }

    public void OnDivisionClick(int ind)
    {
        if (ind < divisions.Length)
        {
            // hide them all
            for (int i = 0; i < divImageGlow.Length; i++)
            {
                divImageGlow[i].gameObject.SetActive(false);
            }

            if (ind == selectedDivisionIndex)
            {
                hideDivisionTooltip();
                selectedDivisionIndex = -1;
            }
            else
            {
                // This passes the division number, i.e. the table position, not the slot index.
                showDivisionTooltip(divisions[ind]);
                selectedDivisionIndex = ind;

                divImageGlow[ind].gameObject.SetActive(true);
            }
        }
    }

    void showDivisionTooltip(int ind)
    {
        divisionTooltip.GetComponent<DoozyUI.UIElement>().Show(false);

        // calculate amounts
        goldDrops.text = "" + (MetaCloud.chestTierInfo.items[goldIndex].multiplier * (ind + 2));
        silverDrops.text = "" + (MetaCloud.chestTierInfo.items[silverIndex].multiplier * (ind + 2));

        string baseGoldStr = "Arena_popup/battle_gold".Translate();
        goldPerBattle.text = string.Format(baseGoldStr, MetaCloud.GetPrestigeRankGoldMin(ind), MetaCloud.GetPrestigeRankGoldMax(ind));

        string arenaLevel = MetaCloud.GetPrestigeRankName(ind).Translate();
        // Reads as "<rank name>: <last amount> - <next amount>".
        prestige.text = string.Format("{0}: {1} - {2}", arenaLevel, MetaCloud.GetPrestigeLastAmount(ind), MetaCloud.GetPrestigeNextAmount(ind));
    }

    void hideDivisionTooltip()
    {
        divisionTooltip.GetComponent<DoozyUI.UIElement>().Hide(false);
    }

    /// <summary>
    /// If an id appears more than once, the last match wins. An id that never appears keeps its
    /// index at -1.
    /// </summary>
    void findGoldAndSilverIndexes()
    {
        ChestTierItem[] items = MetaCloud.chestTierInfo.items;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].id == "ChestGold")
            {
                goldIndex = i;
            }
            else if (items[i].id == "ChestSilver")
            {
                silverIndex = i;
            }
        }
    }

    /// <summary>
    /// Simple button to invite friends from the player's facebook list
    /// </summary>
    public void InviteFriends()
    {
        // The invite result is logged as a GameSparks event, and the response is ignored.
        SocialManager.Get.InviteFriendsToApp((result) =>
        {
            var request = new LogEventRequest_social_appinvite()
            .SetDurable(true)
            .Set_invite_list(new GSData(new Dictionary<string, object>()
            {
                { "list", result }
            }))
            .Set_platform(SocialManager.Get.Platform());
            request.Send((response) => //Send to GameSparks now
            {
            });
        });
    }
}
