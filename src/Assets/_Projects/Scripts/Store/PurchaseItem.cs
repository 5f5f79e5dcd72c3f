/*
 * Drives one store tile. Init binds a StoreItemModel and its StoreManager, fills in the labels,
 * icon and cost text, and wires the button to Purchase. Purchase checks for a connection, then
 * passes the tile's index to StoreManager.Purchase. The tile keeps its cost colour and button
 * state in step with the player's balance by calling UpdateTextColour again on each
 * CURRENCY_CHANGE. It greys itself out through the ButtonGroup enable and disable hooks. Purchase
 * relies on the NetworkChecker that Start creates.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using GA.Modules.Store;
using GA.Modules.DLC;

namespace GA {
    public class PurchaseItem : MonoBase {

        /// <summary>
        /// Set by Init; UpdateTextColour returns early while it is null.
        /// </summary>
        [HideInInspector]
        public StoreItemModel myItem;
        public StoreManager storeManager;
        public Text textLabel;
        public Text textCostInGame;
        public Text textCostMoney;
        public Text textBuyAmount;
        public Text dealInfoText;
        public GameObject dealInfoContainer;
        public Button myButton;
        /// <summary>
        /// When set, an item the player cannot afford has its button disabled in UpdateTextColour;
        /// when clear, that button stays enabled.
        /// </summary>
        public bool disablePurchaseButton;
        public Image costImage;
        public Image adTicket;
        public IconImage purchaseItemIcon;
        public ImageMaterialHelper purchaseItemGrayscale;
        public GameObject costInGameLabel;
        public GameObject costMoneyLabel;
        /// <summary>
        /// Position of this item in the StoreManager's list; Purchase passes back this index rather
        /// than the model.
        /// </summary>
        private int itemIndexId;

        #region Item setup
        /// <summary>
        /// Folder that is passed to the icon loader together with the item's image name.
        /// </summary>
        private const string path = "UI/ShopIcons/";
        private CurrencyData.Item currencyDataItem;

        #endregion

        private NetworkChecker networkChecker;

        protected override void Start()
        {
            base.Start();
            ButtonGroup b = this.GetComponent<ButtonGroup> ();
            if (b != null) {
                // These hooks add or remove the grayscale material when the ButtonGroup enables or
                // disables the tile.
                b.OnDoEnableDelegate += OnButtonGroupEnabled;
                b.OnDoDisableDelegate += OnButtonGroupDisabled;
            }
            AddListener("SETTINGS_LANGUAGE_CHANGE", LanguageUpdate);
            networkChecker = new NetworkChecker();
        }

        private void OnButtonGroupEnabled() {
            purchaseItemGrayscale.RemoveMaterial();
        }

        private void OnButtonGroupDisabled() {
            purchaseItemGrayscale.ApplyMaterial();
        }

        public void Init(StoreItemModel item, StoreManager store, int index)
        {
            storeManager = store;
            itemIndexId = index;
            myItem = item;
            // An unknown currency name is logged, and the cost icon and label visibility are left
            // as they were.
            try {
                CurrencyType type = (CurrencyType) System.Enum.Parse(typeof(CurrencyType), myItem.currency_type);
                currencyDataItem = GameManager.Get.currencyData.Currency(type);
                costImage.sprite = currencyDataItem.image;
                // Cash items show the money-cost label; every other currency shows the in-game
                // label.
                if (type == CurrencyType.Cash) {
                    costInGameLabel.SetActive(false);
                    costMoneyLabel.SetActive(true);
                } else {
                    costInGameLabel.SetActive(true);
                    costMoneyLabel.SetActive(false);
                }
            } catch {
                Debug.Log("Wrong currency type of information " + myItem.currency_type);
            }

            // Cost text is filled only when costFormat is non-empty and the cost is positive. For
            // example, format "{0}" with cost 250 gives "250"; free items get empty labels.
            if(!string.IsNullOrEmpty(storeManager.costFormat) && myItem.cost > 0) {
                textCostInGame.text = string.Format(storeManager.costFormat,myItem.cost);
                textCostMoney.text = string.Format(storeManager.costFormat,myItem.cost);
            } else {
                textCostInGame.text = string.Empty;
                textCostMoney.text = string.Empty;
            }
            if(myItem.value > 0) {
                textBuyAmount.text = myItem.value.ToString();
            } else {
                textBuyAmount.text = string.Empty;
            }

            purchaseItemIcon.Init(myItem.image, path, false);
            purchaseItemGrayscale.RemoveMaterial();
            // Called with null so the translated label and promo text are filled right away.
            LanguageUpdate(null);

            if(!string.IsNullOrEmpty(myItem.promo_label)) {
                Invoke("DealTextDelay", 0.5f);
            }
            // Removed again in OnDestroy.
            myButton.onClick.AddListener(Purchase);

            // Records this tile's GameObject on the model as its spawn point.
            myItem.spawnPoint = this.gameObject;

            // The ad-ticket icon starts hidden; UpdateTextColour shows it for AdsTicket items.
            adTicket.gameObject.SetActive(false);

            UpdateTextColour();
            AddListener("CURRENCY_CHANGE", CurrencyChange);

        }

        private void LanguageUpdate(EventInfo info)
        {
            textLabel.text = LanguageTools.Translate(myItem.label).ToUpper();
            dealInfoText.text = LanguageTools.Translate(myItem.promo_label);
            // The promo container is shown only when the translated promo text is non-empty.
            dealInfoContainer.SetActive(!string.IsNullOrEmpty(dealInfoText.text));
        }

        public void Purchase()
        {
            // With no connection, no purchase starts, and a global popup shows the localized
            // disconnect message.
            if (networkChecker.hasInternetConnection()) {
                storeManager.Purchase(itemIndexId);
                // Colours are refreshed right after the request, before any balance change
                // arrives.
                UpdateTextColour();
            } else {
                var languageText = I2.Loc.ScriptLocalization.Get("internet_disconnected_pop_up/disconnect_message");
                UIPopupManager.Instance.OpenGlobalPopup().SetMessage(languageText).SetAction(()=>{});
            }
        }

        public void DealTextDelay() {
        }

        public void CurrencyChange(EventInfo info)
        {
            UpdateTextColour();
        }

        /// <summary>
        /// AdsTicket items leave the button's enabled state untouched. They show the ticket icon in
        /// white when the player has at least one ticket, and in a fixed tint otherwise. Other
        /// currencies compare the cost with the stored balance. For example, cost 300 against
        /// balance 250 applies canNotPurchaseColour and sets the button to !disablePurchaseButton.
        /// </summary>
        public void UpdateTextColour()
        {
            if(myItem == null) return;
            float balance = 0;
            switch(myItem.currency_type) {
                case "AdsTicket" :
                    disablePurchaseButton = true;
                    costInGameLabel.SetActive(false);
                    costMoneyLabel.SetActive(false);
                    adTicket.gameObject.SetActive(true);

                    if (PlayerCloud.GetCurrency(CurrencyType.AdsTicket) > 0) {
                        balance = myItem.cost;
                        costImage.color = Color.white;
                        adTicket.color = Color.white;
                    } else {
                        costImage.color = new Color(0.45f, 0.45f, 1.0f);
                        adTicket.color = new Color(0.45f, 0.45f, 1.0f);
                    }                
                break;

                default :
                    balance = PlayerCloud.GetCurrency(myItem.currency_type);
                    // A missing label reference is looked up by child name before it is coloured.
                    if(textCostInGame == null) {
                        Transform t = transform.FindChild("TextMoneyCostAmount");
                        if(t != null) textCostInGame = t.GetComponent<Text>();
                    }

                    if (myItem.cost > balance) {
                        if(textCostInGame != null) textCostInGame.color = storeManager.canNotPurchaseColour;
                        if(myButton != null) myButton.enabled = !disablePurchaseButton;
                    } else {
                        if(textCostInGame != null) textCostInGame.color = storeManager.canPurchaseColour;
                        if(myButton != null) myButton.enabled = true;
                    }
                break;
            }
        }

        /// <summary>
        /// Removes the click listener, the ButtonGroup hooks and the CURRENCY_CHANGE listener that
        /// Start and Init registered.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            myButton.onClick.RemoveListener(Purchase);
            ButtonGroup b = this.GetComponent<ButtonGroup> ();
            if (b != null) {
                b.OnDoEnableDelegate -= OnButtonGroupEnabled;
                b.OnDoDisableDelegate -= OnButtonGroupDisabled;
            }
            Notification.RemoveListener("CURRENCY_CHANGE", CurrencyChange);

        }

    }
}
