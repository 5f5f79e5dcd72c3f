/*
 * Fills a mount detail popup each time it opens. Start hooks OnOpenEvent to the popup before the
 * base slot setup runs. The open payload, a JSON string or a MountStatBundle, gives the mount
 * type, the ownership flag and optionally a stats screen. These go to the stats screen, which
 * fills its text and grid. The portrait and rarity badge are then refreshed, and the equip slot
 * manager starts with the mount's id.
 */
using UnityEngine;
using ES1;
using GameSparks.Api;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine.UI;
using TKUtils;
using BestHTTP.Examples;
using System;
using GA;
using GA.UI;
using GA.Db;

public class MountPopUp : MountSlot
{
	public Text rarityText;
	public Image rarityColour;

	public PopupObserver popup;

    /// <summary>
    /// Open payload for the popup; the constructor resolves the mount's data from its type name.
    /// </summary>
    [System.Serializable]
    public class MountStatBundle
    {
        [SerializeField]
        public MountStatsScreen stats;
        [SerializeField]
        public string mountType;
        [SerializeField]
        public bool unowned;
        [SerializeField]
        public MountData md;

        public MountStatBundle(MountStatsScreen stats, string mountType, bool unowned)
        {
            this.stats = stats;
            this.unowned = unowned;
            this.mountType = mountType;
            md = GA.MetaCloud.getMountByName(mountType);
        }
    }

    private MountItem thisMount;

    protected override void Start()
    {
		UnlockDivisionText = null;

        popup.onOpenEvent = OnOpenEvent;
        base.Start();
	}
    
    void OnOpenEvent(object obj)
    {
        MountStatBundle bundle = null;

        try
        {
            if (obj is string)
            {
                bundle = JsonUtility.FromJson<MountStatBundle>(obj as string);
            }
            else if (obj is MountStatBundle)
            {
                bundle = (MountStatBundle)obj;
            }
        }
        catch
        {
            Debug.LogError("PopupChestUnlock: UnlockBundle failed ");
            popup.element.Hide(false);
        }

        unowned = bundle.unowned;
        mountType = bundle.mountType;
        // With no stats screen in the bundle, the screen already assigned to PopUpMountStats is
        // reused.
        if (bundle.stats != null)
            PopUpMountStats = bundle.stats;
        PopUpMountStats.mount = mountType;
        PopUpMountStats.unowned = unowned;

        PopUpMountStats.fillLocalizedText();
        PopUpMountStats.populateStatsGrid();

        updatePopUpPortrait();

		// The mount id is set before Init so the equip slots load for this mount.
		EquipSlotManager.mountID = bundle.md.id;
        EquipSlotManager.Init();
    }

	public void updatePopUpPortrait()
	{
		// Unowned mounts skip the player lookup, so Init gets whatever thisMount held from an
		// earlier open.
		if(!unowned)
		{
			thisMount = GA.PlayerCloud.GetMountItem( (MountType)Enum.Parse(typeof(MountType), mountType) );
		}
        
        Init(thisMount);

		if (unowned) {
			rarityText.GetComponent<Text> ().text = "?";

			rarityColour.sprite = Resources.Load<Sprite> ("UI/Collections/RarityBorders/mounts_rarityBG_GrayScale 1");
			return;
		}

		// Rarity 1 maps to common/bronze, .4 to rare/purple and .2 to mythic/gold; any other value
		// leaves the previous label and border.
		if (thisMount.rarity == 1) {
			rarityText.GetComponent<Text> ().text = I2.Loc.ScriptLocalization.Get("collections_stats/rarity_common");

			rarityColour.sprite = Resources.Load<Sprite> ("UI/Collections/RarityBorders/mounts_rarityBG_Bronze 1");
		}

		if (thisMount.rarity == .4) {
			rarityText.GetComponent<Text> ().text = I2.Loc.ScriptLocalization.Get("collections_stats/rarity_rare");

			rarityColour.sprite = Resources.Load<Sprite> ("UI/Collections/RarityBorders/mounts_rarityBG_Purple 1");
		}

		if (thisMount.rarity == .2) {
			rarityText.GetComponent<Text> ().text = I2.Loc.ScriptLocalization.Get("collections_stats/rarity_mythic");

			rarityColour.sprite = Resources.Load<Sprite> ("UI/Collections/RarityBorders/mounts_rarityBG_Gold 1");
		}
	}

	void OnClick()
	{
	}

}
