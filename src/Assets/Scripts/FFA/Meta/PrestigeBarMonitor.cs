/*
 * Shows the player's free_for_all prestige amount, along with the division, arena and chest
 * platform icons for their current rank. Start reads the prestige and rank. It then registers
 * handlers for currency and language notifications and for the wallet module's updateCallback, and
 * OnDestroy removes each of them. Every refresh path ends in IconUpdate and TextUpdate. TextUpdate
 * itself calls IconUpdate again and rereads prestige from the wallet, so the icons are rebuilt
 * more than once per refresh. The level field holds the rank from PlayerCloud and chooses every
 * icon name.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using System;

public class PrestigeBarMonitor : MonoSingleton<PrestigeBarMonitor>
{

    [HideInInspector]
    public int level;
    public Text textPrestigeAmount;
    public IconImage divisionIcon;
    public IconImage divisionIconGlow;
    public IconImage arenaIcon;
    public IconImage[] chestPlatformIcons;
    public CurrencyMonitor monitor;

    /// <summary>
    /// Composite format for the prestige number; the default {0} prints it plain, so a prestige of
    /// 1250 shows as 1250.
    /// </summary>
    public string prestigeAmountFormat = "{0}";

    private int prestigeCurrent;

  
    protected override void Start()
    {
        base.Start();

        // Invoke looks the method up by name, so StartDelay runs a hundredth of a second later,
        // after this Start has finished.
        Invoke("StartDelay", 0.01f);
        prestigeCurrent = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        // The CurrencyMonitor lookup is skipped in the scene named Tutorial, so there monitor
        // keeps whatever the Inspector assigned.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial")
        {
            monitor = FindObjectOfType<CurrencyMonitor>();
        }
        Notification.AddListener(NotificationKey.CURRENCY_CHANGE, PrestigeChange);
        Notification.AddListener(NotificationKey.SETTINGS_LANGUAGE_CHANGE, TextNotiUpdate);
        // CURRENCY_CHANGE has two handlers here, PrestigeChange and TextNotiUpdate, and both run
        // for each currency notification.
        Notification.AddListener(NotificationKey.CURRENCY_CHANGE, TextNotiUpdate);
        prestigeCurrent = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        level = GA.PlayerCloud.GetPrestigeCurrentRank("free_for_all");

        IconUpdate();
        TextUpdate();

        // updateCallback is accessed through the module type, so the subscription outlives this
        // component unless OnDestroy removes it, as it does.
        GA.Modules.Prestige.PrestigeWalletModule.updateCallback += PrestigeUpdated;
    }

    void PrestigeUpdated()
    {
        prestigeCurrent = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        level = GA.PlayerCloud.GetPrestigeCurrentRank("free_for_all");
        IconUpdate();
        TextUpdate();
    }

    protected override void OnDestroy()
    {
        Notification.RemoveListener(NotificationKey.CURRENCY_CHANGE, PrestigeChange);
        Notification.RemoveListener(NotificationKey.SETTINGS_LANGUAGE_CHANGE, TextNotiUpdate);
        Notification.RemoveListener(NotificationKey.CURRENCY_CHANGE, TextNotiUpdate);
        GA.Modules.Prestige.PrestigeWalletModule.updateCallback -= PrestigeUpdated;
    }

    void PrestigeChange(EventInfo info)
    {
        level = GA.PlayerCloud.GetPrestigeCurrentRank("free_for_all");
        // This line uses the cached prestigeCurrent from before the event; TextUpdate below
        // rereads the wallet and overwrites the label.
        textPrestigeAmount.text = String.Format(prestigeAmountFormat, prestigeCurrent);
        IconUpdate();
        TextUpdate();
    }
    void TextNotiUpdate(EventInfo info)
    {
        TextUpdate();
    }
    
    /// <summary>
    /// Refreshes the icons first, then rereads the free_for_all prestige so the label matches the
    /// wallet. The label is left alone when none is assigned.
    /// </summary>
    void TextUpdate()
    {
        IconUpdate();
        string divisionstring = ScriptLocalization.Get("podium/division");
        prestigeCurrent = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige;
        if (textPrestigeAmount != null)        
        {
            textPrestigeAmount.text = String.Format(prestigeAmountFormat, prestigeCurrent);
        }
    }

    void IconUpdate()
    {

        if (divisionIcon != null) divisionIcon.Init("division_" + level, false);
        // The glow icon shows the next division: at level 3 the icons load division_3 and
        // division_4.
        if (divisionIconGlow != null) divisionIconGlow.Init("division_" + (level + 1), false);
        if (arenaIcon != null) arenaIcon.Init("arena_" + GA.ArenaByDivision.GetData(level), false);
        if (chestPlatformIcons != null)
        {
            for (var i = 0; i < chestPlatformIcons.Length; i++)
            {
                // Chest icons use the same arena key as arenaIcon but pass true as the second Init
                // argument; empty slots in the array are skipped.
                if (chestPlatformIcons[i] != null) chestPlatformIcons[i].Init("arena_" + GA.ArenaByDivision.GetData(level), true);
            }
        }

    }


    /// <summary>
    /// The parameter shadows the field of the same name, so only the label changes and the cached
    /// prestigeCurrent keeps its old value.
    /// </summary>
    public void SetText(int prestigeCurrent, int nextAmount)
    {
        textPrestigeAmount.text = String.Format(prestigeAmountFormat, prestigeCurrent);
    }

    
}
