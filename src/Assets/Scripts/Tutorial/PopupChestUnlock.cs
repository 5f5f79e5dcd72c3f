/*
 * Runs the chest-opening reward popup. A reward list and chest type arrive either through the
 * popup's open event, as a JSON string or an UnlockBundle, or through StartUnlock. DoUnlock then
 * resets the chest animator and fills the count texts. Each Next call plays an open or next
 * animation chosen by the reward's rarity and shows one reward. Shown rewards add their dropCount
 * to step, so RemainingItemCount falls toward zero, and after the last reward Next hides the popup
 * and clears the network wait. The popup's complete callback applies mount XP for rewards not yet
 * stepped through. The Tutorial scene adds gating and scripted slider values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine.UI;
using Prirofen.Gamesparks.Modules.Inventory;
using Prirofen.Gamesparks.Modules.Tutorial;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace GA
{
    #region Chest Cotnent
    public class PopupChestUnlock : MonoBase
    {
        /// <summary>
        /// Running sum of dropCount over the rewards already shown. ShowRewardItem advances it, and
        /// RemainingItemCount subtracts it from the total.
        /// </summary>
        public int step;

        /// <summary>
        /// Gates Next. DoUnlock sets it; it is cleared while the first opening animation plays and
        /// when the popup closes.
        /// </summary>
        public bool ready;

        public UIElement root;
        public UI.PopupObserver popup;

        /// <summary>
        /// Consumed in order through stepIndex. OpenEvent and StartUnlock replace the whole list.
        /// </summary>
        public List<ChestRewardItem> rewardItems;      //  Reward list form backend

        public bool iStillDoNothingMelderex;

        #region Chest Item/Reward

        [Header("Mount")]
        public GameObject mountIconContainer;
        public Image rewardIconMount;
        public Image mountRarityImage;
        /// <summary>
        /// ShowCard looks this up by the translated rarity text to pick the mount's border sprite.
        /// </summary>
        public RaritySpritesResource raritySpritesRes;
       
        [Header("Currency")]
        public GameObject currencyIconContainer;
        public Image rewardIconCurrency;

        [Header("Item")]
        public GameObject potionIconContainer;
        public Image rewardIconPotion;

        #endregion

        [Header("Other Components")]
        public IconImage chestImage;
        public IconImage chestImageGlow;
        public IconImage chestOpenImage;
        public IconImage chestOpenImageGlow;
        public Text textItemCategory;
        public Text textItemType;
        public Text textRarity;
        public Text textItemCount;
        public GameObject newLabel;
        public GameObject rarityLabel;
        public Text textRewardItemCount;
        public Text textRewardItemCountTotal;

        /// <summary>
        /// Shown only for MountXP rewards; ShowCurrency and ShowConsumable hide it.
        /// </summary>
        public GA.UI.MountXPSlider xpSlider;
        
        [Header("Animation")]
        public Animator chestAnimator;
        public Animator glowAnimator;


        /// <summary>
        /// Index of the next reward Next will show. It counts rewards, while step counts drops.
        /// </summary>
        int             stepIndex;
        /// <summary>
        /// Total dropCount across all rewards, recomputed by SetDropCount.
        /// </summary>
        int             dropCount;

        /// <summary>
        /// StartUnlock falls back to WoodChest when it gets no second argument.
        /// </summary>
        string          chestType  = "WoodChest";


        /// <summary>
        /// Seconds that input stays blocked after the first Next, while the opening animation
        /// plays.
        /// </summary>
        public float    continueDelayInitial            = 2.5f;

        /// <summary>
        /// State names played on chestAnimator. The Rare and Mythic variants are used only for
        /// MountXP rewards of that rarity.
        /// </summary>
        private static string ANIM_CHEST_IDLE           = "Idle";

        private static string ANIM_CHEST_OPEN           = "Open";
        private static string ANIM_CHEST_NEXT           = "Next";

        private static string ANIM_CHEST_OPEN_RARE      = "Open_Rare";
        private static string ANIM_CHEST_NEXT_RARE      = "Next_Rare";

        private static string ANIM_CHEST_OPEN_MYTHIC    = "Open_Mythic";
        private static string ANIM_CHEST_NEXT_MYTHIC    = "Next_Mythic";

        /// <summary>
        /// States played on glowAnimator for rare and mythic mount rewards.
        /// </summary>
        private static string ANIM_SHINE_RARE           = "anim_GenericGlowSweepMedium";
        private static string ANIM_SHINE_MYTHIC         = "anim_GenericGlowSweepIntense";


        /// <summary>
        /// For rewards with dropCount 3 and 2, the total is 5; after the first is shown step is 3,
        /// so this returns 2.
        /// </summary>
        public int RemainingItemCount
        {
            get
            {
                return dropCount - step;
            }
        }

        protected override void Start()
        {
            base.Start();

            // When the popup completes, InstantClose runs, and the payload passed when the popup
            // opens is routed to OpenEvent.
            popup.completeCallback = InstantClose;
            popup.onOpenEvent = OpenEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }


        void InstantClose()
        {
            Debug.Log("PopupChestUnlock: Instance close");
            
            // Starts at stepIndex, so only rewards not yet stepped through are processed. For
            // MountXP, CheckForNewMount runs before PlayerCloud.AddMountXP. A Currency id that is
            // not a CurrencyType name makes Enum.Parse throw, and consumables are skipped.
            for (int i = stepIndex; i < rewardItems.Count; i++)
            {
                ChestRewardItem item    = rewardItems[i];

                switch (item.category)
                  {
                      case "MountXP":
                          CheckForNewMount(item);
                          PlayerCloud.AddMountXP(item.itemId, item.amount);
                          break;
                      
                      case "Currency":
                         CurrencyType currency   = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), item.itemId);
                          break;
                      
                      case "ConsumableBattleItem":
                          break;
                  }

            }
        }
        
        public static List<ChestRewardItem> CreateEmptyList()
        {
            return new List<ChestRewardItem>();
        }

        /// <summary>
        /// Each GSData's JSON is read by JsonUtility, which fills only fields whose names match
        /// ChestRewardItem's public fields and leaves the rest at their defaults.
        /// </summary>
        public static List<ChestRewardItem> ConvertGSListtoChestList(List<GameSparks.Core.GSData> convertlist)
        {
            List<ChestRewardItem> list = new List<ChestRewardItem>();

            foreach ( GameSparks.Core.GSData data in convertlist )
            {
                list.Add( JsonUtility.FromJson<ChestRewardItem>( data.JSON ));
            }

            return list;
        }

        public void TutorialStartUnlock()
        {
        }


        [System.Serializable]
        public class UnlockBundle
        {
            /// <summary>
            /// chestName becomes chestType in OpenEvent, which also selects the chest images.
            /// </summary>
            [SerializeField] public string                      chestName;
            [SerializeField] public List<ChestRewardItem>       rewardList = new List<ChestRewardItem>();

            public UnlockBundle (string chestName, List<ChestRewardItem> list )
            {
                this.chestName  = chestName;
                rewardList      = list;
            }
        }


        /// <summary>
        /// A string is parsed as JSON and an UnlockBundle is used as is. Any other type, a null
        /// result or a parse exception goes to BundleUnlockFail instead. This path neither calls
        /// Reset nor shows root, unlike StartUnlock.
        /// </summary>
        void OpenEvent(object obj)
        {
            UnlockBundle    result      = null;

            try
            {
                if ( obj is string)
                {
                    result          = JsonUtility.FromJson<UnlockBundle>( obj as string );
                }
                else if ( obj is UnlockBundle )
                {
                    result          = (UnlockBundle)obj;
                }
            }
            catch
            {
                BundleUnlockFail();
                return;
            }

            if ( result == null )
            {
                BundleUnlockFail();
                return;
            }

            rewardItems     = result.rewardList;
            chestType       = result.chestName;

            DoUnlock();
        }

        void BundleUnlockFail()
        {
            Debug.LogError("PopupChestUnlock: UnlockBundle failed ");

            Trace.Instance.Log(traceType.kError,                    "PopupChestUnlock",                 "Unable to object chest. Chest information was invalid " );
            Trace.Instance.SendLog();


            // After logging and sending the trace, the popup is hidden, the disconnect modal is
            // shown, and NET_WAIT false clears any wait popup.
            popup.element.Hide(false);

            GA.UI.DoozyHelper.Get.ShowModalWindow("NotificationDisconnectTryAgain", null);
            Notification.Post("NET_WAIT", false);
        }

        public void StartUnlock(EventInfo info)
        {
            // Argument 0 must be the reward list; the chest type in argument 1 is optional.
            rewardItems     = info.Get<List<ChestRewardItem>>(0);
            chestType       = info.Count > 1 ? info.Get<string>(1) : "WoodChest";

            root.Show(false);

            // Reset must come before DoUnlock, because the count texts read step.
            Reset();
            DoUnlock();
        }

        public void DoUnlock()
        {
            // Layer -1 lets the Animator find the state by name, and normalized time 0 starts it
            // from the beginning; every Play call below works the same way.
            chestAnimator.Play ( ANIM_CHEST_IDLE, -1, 0 );

            // SetDropCount must run before the texts are set. With step at zero, both the
            // remaining and total texts show the full drop count.
            SetDropCount();

            UpdateRemainingCount();

            textRewardItemCountTotal.text = RemainingItemCount.ToString();

            chestImage.Init(chestType, false);
            chestImageGlow.Init(chestType, false);
            chestOpenImage.Init( chestType, true );
            chestOpenImageGlow.Init( chestType, true );

            // Set last, so Next is accepted only after the counters and images are ready.
            ready           = true;
        }

        void OnTouch(EventInfo info)
        {
            Next();
        }

        public void Next()
        {
            if ( !ready )
                return;

            // In the Tutorial scene, taps are ignored until the tutorial's reward dialogue has
            // appeared. After that, each accepted tap broadcasts ChestOpenContinue to PlayMaker
            // FSMs.
            if(UnitySceneManager.GetActiveScene().name == "Tutorial" &&
            !TutorialManager.Instance.rewardScreenDialogueAppeared)
            {
                return;
            }

            if (UnitySceneManager.GetActiveScene().name == "Tutorial")
            {
                PlayMakerFSM.BroadcastEvent( "ChestOpenContinue" );
            }

            newLabel.SetActive(false);


            // A null list or an exhausted index both lead to the closing branch.
            if ( rewardItems != null && stepIndex < rewardItems.Count )
            {
                string rarity   = string.Empty;

                // Only MountXP rewards look up a rarity, so currency and consumable rewards always
                // use the normal animations.
                if ( rewardItems[stepIndex].category == "MountXP" )
                {
                    rarity      = MetaCloud.GetRarityID( rewardItems[stepIndex].itemId );
                }

                // The first reward plays an Open animation and blocks input for
                // continueDelayInitial. Later rewards play the matching Next animation without any
                // delay.
                if ( stepIndex == 0 )
                {
                    // Mythic
                    if ( rarity == "rarity_mythic" )
                    {
                        chestAnimator.Play ( ANIM_CHEST_OPEN_MYTHIC, -1, 0 );
                    }

                    // Rare
                    else if ( rarity == "rarity_rare" ) 
                    {
                        chestAnimator.Play ( ANIM_CHEST_OPEN_RARE, -1, 0 );
                    }

                    // Normal
                    else
                    {
                        chestAnimator.Play ( ANIM_CHEST_OPEN, -1, 0 );
                    }

                    StartCoroutine( DisableInputTemporarily( continueDelayInitial ));
                }
                else
                {
                    // Mythic
                    if ( rarity == "rarity_mythic" )
                    {
                        chestAnimator.Play ( ANIM_CHEST_NEXT_MYTHIC, -1, 0 );
                    }

                    // Rare
                    else if ( rarity == "rarity_rare" ) 
                    {
                        chestAnimator.Play ( ANIM_CHEST_NEXT_RARE, -1, 0 );
                    }

                    // Normal
                    else
                    {
                        chestAnimator.Play ( ANIM_CHEST_NEXT, -1, 0 );
                    }
                }

                // The post-increment shows the current reward and then advances stepIndex.
                // ShowRewardItem adds that reward's drops to step before the remaining-count text
                // is refreshed.
                ShowRewardItem(stepIndex++);
                UpdateRemainingCount();
            }
            else
            {
                root.Hide(false, true);
                // Cleared so further taps do nothing until a new unlock runs DoUnlock.
                ready = false;
                
                // NET_WAIT false is handled by the blocker controller, which hides any wait popup
                // it finds.
                Notification.Post("NET_WAIT", false);
                Notification.Post("NET_WAIT", false);
                Notification.Post("NET_WAIT", false);
                Notification.Post("NET_WAIT", false);

                // In the Tutorial scene, the FSM event moves on to the main menu once all rewards
                // are shown.
                if (UnitySceneManager.GetActiveScene().name == "Tutorial")
                {
                    PlayMakerFSM.BroadcastEvent( "GoToMainMenu" );
                }
            }
        }

        /// <summary>
        /// Next returns early while ready is false, so taps during the opening animation are
        /// dropped rather than queued.
        /// </summary>
        IEnumerator DisableInputTemporarily(float duration)
        {
            ready   = false;
            yield return new WaitForSeconds( duration );
            ready   = true;
        }

        /// <summary>
        /// rewardItems must be non-null. For example, rewards with dropCount 1, 1 and 4 give a
        /// total of 6.
        /// </summary>
        public void SetDropCount()
        {
            dropCount   = 0;

            for (int index = 0; index < rewardItems.Count; index++)
            {
                dropCount += rewardItems[index].dropCount;
            }
        }

        /// <summary>
        /// Clears only the step counters; rewardItems is left as is, and SetDropCount recomputes
        /// the total.
        /// </summary>
        public void Reset()
        {
            step        = 0;
            stepIndex   = 0;
        }

        public void UpdateRemainingCount()
        {
            textRewardItemCount.text = RemainingItemCount.ToString();
        }

        /// <summary>
        /// For a known category, exactly one icon container is active. An unknown category hides
        /// all three and fills no texts, but its dropCount still advances step and CHEST_OPEN_STEP
        /// is still posted.
        /// </summary>
        public void ShowRewardItem(int index)
        {
            ChestRewardItem item        = rewardItems[index];
            string          category   = item.category;

            mountIconContainer.SetActive    (category == "MountXP");
            currencyIconContainer.SetActive (category == "Currency");
            potionIconContainer.SetActive   (category == "ConsumableBattleItem");

            switch (category)
            {
            case "MountXP":
                ShowCard(item);
                break;

            case "Currency":
                ShowCurrency(item);
                break;

            case "ConsumableBattleItem":
                ShowConsumable(item);
                break;
            }

            step += rewardItems[index].dropCount;
            Notification.Post("CHEST_OPEN_STEP");
        }

        public class SimpleResourceItem
        {
            public string type;
            public Sprite spriteImage;
        }

        /// <summary>
        /// Mount rewards show the rarity label and an XP slider animated by dropCount. In the
        /// Tutorial scene a Boar reward scripts the slider to 1 of 2 or 2 of 2 depending on
        /// hasTwoBoars, and newLabel is shown. Elsewhere newLabel is cleared and CheckForNewMount
        /// sets the slider from the player's stored mount XP.
        /// </summary>
        public void ShowCard(ChestRewardItem item)
        {
            rarityLabel.SetActive(true);
            this.xpSlider.gameObject.SetActive(true);
            this.xpSlider.Init(item.itemId);

            if(UnitySceneManager.GetActiveScene().name == "Tutorial")
            {
                this.newLabel.SetActive(true);
                if (!TutorialManager.Instance.hasTwoBoars && item.itemId == "Boar")
                {
                    this.xpSlider.Tutorial_ScriptSlider(1, 2);
                }
                else if (TutorialManager.Instance.hasTwoBoars && item.itemId == "Boar")
                {
                    this.xpSlider.Tutorial_ScriptSlider(2, 2);
                }
            }
            this.xpSlider.AnimateGain(item.dropCount, true);

            string rarity = MetaCloud.GetRarityID(item.itemId);

            // The glow appears only for rare or mythic mounts. activeInHierarchy also requires its
            // parents to be active before the shine plays.
            glowAnimator.gameObject.SetActive(rarity == "rarity_mythic" || rarity == "rarity_rare");
            
            if ( glowAnimator.gameObject.activeInHierarchy )
            {
                glowAnimator.Play ( rarity == "rarity_mythic" ? ANIM_SHINE_MYTHIC : ANIM_SHINE_RARE, -1, 0 );
            }


            if (UnitySceneManager.GetActiveScene().name != "Tutorial")
            {
              this.newLabel.SetActive(false);
              this.CheckForNewMount(item);
            }

            this.xpSlider.gameObject.SetActive(true);

            string locCategory  = LanguageTools.Translate("treasure_opening/mount_reward", true, false, true);
            // For item id Boar, the key becomes beasts/boar_name.
            string locType      = LanguageTools.Translate( string.Format( "beasts/{0}_name", item.itemId.ToLower() ), true, false, true );
            string locRarity    = LanguageTools.Translate( "collections_stats/" + MetaCloud.GetRarityID( item.itemId ),  true, false, true);

            textItemCategory.text   = locCategory;
            textItemType.text       = locType.ToUpper();
            textRarity.text         = locRarity;
            textItemCount.text      = string.Format( "x{0}", item.dropCount );
            textItemCount.gameObject.SetActive(true);

            // The border sprite is looked up by the translated rarity string. When nothing
            // matches, the previous border sprite stays.
            RaritySpritesResource.Item sprite = raritySpritesRes.Get( locRarity );

            if ( sprite != null )
            {
                mountRarityImage.sprite         = sprite.borderSprite;
            }


            IconResource.Item iconRes   = IconResourceContainer.Get.GetItem( item.itemId, null );

            // When the icon is missing, an error is logged and the previous mount icon stays
            // visible.
            if ( iconRes != null )
            {
                rewardIconMount.sprite          = iconRes.image;
            }
            else
            {
                Debug.LogErrorFormat( "Resource not found for " + item.itemId);
            }
        }

        public void ShowCurrency(ChestRewardItem item)
        {
            rarityLabel.SetActive(false);
            this.xpSlider.gameObject.SetActive(false);

            textItemCategory.text       = string.Empty;
            glowAnimator.gameObject.SetActive(false);

            // Only Gold and Gems set an icon, using the resource's alternate sprite; any other id
            // keeps the previous sprite.
            switch ( item.itemId )
            {
                case "Gold":
                    rewardIconCurrency.sprite       = IconResourceContainer.Get.GetItem( "Gold", null ).alternateSprite;
                    break;
                case "Gems":
                    rewardIconCurrency.sprite       = IconResourceContainer.Get.GetItem( "Gems", null ).alternateSprite;
                    break;

            }

            // Outside the Tutorial scene, the id is parsed as a CurrencyType and the langKey from
            // the game manager's currency data is translated. In the Tutorial scene the fixed
            // shop/chest_gold text is used for any currency.
            if (UnitySceneManager.GetActiveScene().name != "Tutorial")
            {
              CurrencyType currency   = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), item.itemId);
              CurrencyType longCode   = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), item.itemId);
              string langCode            = MonoSingleton<GameManager>.Get.currencyData.Currency(longCode).langKey;
              string currencyStr      = LanguageTools.Translate( langCode, true, false, true);
              textItemType.text           = currencyStr.ToUpper();
            }
            //Normal Gold case
            else
            {
              string chestCurrencyStr = I2.Loc.ScriptLocalization.Get("shop/chest_gold");
              textItemType.text       = chestCurrencyStr.ToUpper();
            }
            // Currency and consumable counts show amount, while mount rewards show dropCount.
            textItemCount.text          = string.Format( "x{0}", item.amount );
        }

        public void ShowConsumable(ChestRewardItem item)
        {
            ConsumableBattleModel model   = MetaCloud.getConsumableModel();

            rarityLabel.SetActive(true);
            this.xpSlider.gameObject.SetActive(false);
            glowAnimator.gameObject.SetActive(false);

            // The name and rarity come from ConsumableModule's info for the id and are translated
            // under items/ and collections_stats/.
            ConsumableBattleItem itemInfo   = ConsumableModule.GetInfoItem( item.itemId );

            string locCategory  = LanguageTools.Translate("treasure_opening/potion_reward", true, false, true);
            string locType      = LanguageTools.Translate( "items/" + itemInfo.name, true, false, true );
            string locRarity    = LanguageTools.Translate( "collections_stats/" + itemInfo.rarity,  true, false, true);

            textItemCategory.text   = locCategory;
            textItemType.text       = locType.ToUpper();
            textRarity.text         = locRarity;
            textItemCount.text      = string.Format( "x{0}", item.amount );
            textItemCount.gameObject.SetActive(true);

            IconResource.Item iconRes   = IconResourceContainer.Get.GetItem( item.itemId, null );

            if ( iconRes != null )
            {
                rewardIconPotion.sprite          = iconRes.image;
            }
            else
            {
                Debug.LogErrorFormat( "Resource not found for " + item.itemId);
            }
        }


        public void CheckForNewMount(ChestRewardItem item)
        {
          // PlayerCloud must hold a mount for this id, because UpdateProgressBar reads its level
          // and XP.
          MountItem mount = PlayerCloud.GetMountItem(item.itemId);

              newLabel.SetActive(false);
              UpdateProgressBar(item, mount);
        }


        /// <summary>
        /// objItem must box a ChestRewardItem, or the cast throws. If total XP is 100 at the
        /// mount's level and 250 at the next, and mount.xp is 160, the slider gets current 60,
        /// start 100 and range 150.
        /// </summary>
        public void UpdateProgressBar(object objItem, MountItem mount)
        {
            ChestRewardItem item = (ChestRewardItem)objItem;
            int start = MetaCloud.GetMountTotalXPAtLevel(mount.level);
            int end = MetaCloud.GetMountTotalXPAtLevel(mount.level + 1);
            int current = mount.xp - start;
            this.xpSlider.SetResult(current, start, end - start);
        }


        /// <summary>
        /// JsonUtility fills these fields by name, so they must match the backend's JSON keys.
        /// amount is displayed for currency and consumables; dropCount drives the mount count and
        /// all step counting.
        /// </summary>
        [System.Serializable]
        public struct ChestRewardItem
        {
            public string itemId;
            public int amount;
            public int dropCount;
            public string category;
            public string rarity;
            public string image;
        }
    }
    #endregion

}
