/*
 * A store-item price button. SetItem parses the item's currency_type into a CurrencyType and shows
 * the cost truncated to an int. On click, if the player's balance in that currency covers the
 * price, it raises OnClickedOpenWithGemsButton; otherwise it opens the buy-gems modal and
 * re-enables the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GA.UI;

namespace GA
{
    public class OpenWithGems : MonoBehaviour
    {
        public Action OnClickedOpenWithGemsButton;

        [SerializeField] Text priceText;

        private Button button;
        private StoreItemModel item;
        private CurrencyType currencyType;
        private int price;

        public StoreItemModel Item
        {
            get { return item; }
            private set { item = value; }
        }

        private void Awake()
        {
            // The Button must be on the same GameObject, because SetEnable uses it.
            button = GetComponent<Button>();
        }

        private void Start()
        {

        }

        public void OnClickedGemButton()
        {
            // A balance exactly equal to the price counts as enough.
            if (PlayerCloud.GetCurrency(currencyType) >= price)
            {
                SendGemsButtonOnClickedEvent();
            }
            else
            {
                DoozyHelper.Get.ShowModalWindow("PopupChestSlotsFullBuyGems", this);
                // The button is turned back on so the player can retry after the modal.
                SetEnable(true);
            }
        }

        public void SendGemsButtonOnClickedEvent()
        {
            if (OnClickedOpenWithGemsButton != null)
                OnClickedOpenWithGemsButton();
        }

        public void SetItem(StoreItemModel item)
        {
            this.item = item;

            // Assuming it is gems
            CurrencyType type = (CurrencyType)Enum.Parse(typeof(CurrencyType), item.currency_type);
            // The cast drops the fraction, so a cost of 12.9 becomes a price of 12.
            SetPrice(type, (int)item.cost);
        }

        private void SetPrice(CurrencyType type, int price)
        {
            currencyType = type;
            this.price = price;

            priceText.text = this.price.ToString();
        }

        public void SetEnable(bool isEnable)
        {
            button.interactable = isEnable;
        }
    }
}
