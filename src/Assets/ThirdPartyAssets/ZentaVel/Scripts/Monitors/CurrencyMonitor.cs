/*
 * Shows wallet amounts for a configured list of currency types and animates each label toward its
 * new amount. Start subscribes to CURRENCY_CHANGE, and a moment later PopulateCurrency reads each
 * amount from CurrencyWalletModule, sets the icon from GameManager's currency data and attaches
 * TextUpdate as the item's per-frame delegate. A change event stores the new amount in
 * currentValue. Update then runs the delegates, which step visualValue toward currentValue each
 * frame and rewrite the text until the two match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GA;
using GA.Modules.Currency;

public class CurrencyMonitor : MonoBase
{
    const float lerpZeroThreshold = 0.5f;
    public delegate void MonitorItemUpdate(CurrencyTypeItem item);

    /// <summary>
    /// One entry per displayed currency: currentValue is the amount last reported, and visualValue
    /// is the number currently written to the label.
    /// </summary>
    [System.Serializable]
    public class CurrencyTypeItem
    {
        public CurrencyType type;
        public Text text;
        public Image imageBox;
        public string format = "{0:n0}";
        [HideInInspector]
        public int currentValue;
        [HideInInspector]
        public int visualValue;
        public Animator myAnimator;
        public MonitorItemUpdate updateDelegate;
    }

    public string animationName;
    public List<CurrencyTypeItem> currencylist;
    public float textAnimationSpeed = 2;

    protected override void Start()
    {
        AddListener("CURRENCY_CHANGE", CurrencyChange);
        // Invoke finds the method by its name string, so renaming PopulateCurrency stops it from
        // running. Until it runs after 0.01 s, no item has an update delegate and Update changes
        // nothing.
        Invoke("PopulateCurrency", 0.01f);
    }

    private void PopulateCurrency()
    {
        foreach (CurrencyTypeItem item in currencylist)
        {
            item.updateDelegate = TextUpdate;
            item.currentValue = CurrencyWalletModule.GetCurrency(item.type);
            item.visualValue = item.currentValue;

            if (item.imageBox != null && GameManager.Get != null)
            {
                item.imageBox.sprite = GameManager.Get.currencyData.Currency(item.type).image;
            }
            SetCurrencyText(item.text, item.format, item.visualValue);
        }
    }

    public void SetCurrencyText(Text txt, string format, int amount)
    {
        if (txt == null || string.IsNullOrEmpty(format))
        {
            return;
        }
        txt.text = string.Format(format, amount);
    }

    private void CurrencyChange(EventInfo info)
    {
        CurrencyItem item = info.Get<CurrencyItem>(0);
        OnCurrencyChange(item.type, item.value);
    }

    public void OnCurrencyChange(CurrencyType type, int amount, bool instant = false)
    {
        CurrencyTypeItem item = currencylist.Find((CurrencyTypeItem x) => x.type == type);
        if (item == null)
        {
            return;
        }

        // The animator replays only when the amount really differs. When instant is false, the
        // label is left for TextUpdate to animate on later frames.
        if (item.currentValue != amount && item.myAnimator != null)
        {
            item.myAnimator.Play(animationName);
        }

        item.currentValue = amount;
        if (instant)
        {
            item.visualValue = item.currentValue;
            SetCurrencyText(item.text, item.format, item.currentValue);
        }
    }

    void Update()
    {
        foreach (CurrencyTypeItem item in currencylist)
        {
            if (item.updateDelegate != null)
            {
                item.updateDelegate(item);
            }
        }
    }

    void TextUpdate(CurrencyTypeItem item)
    {
        if (item.visualValue != item.currentValue)
        {
            // Each frame covers a fraction textAnimationSpeed*deltaTime of the remaining gap, and
            // at least 1. Going from 0 toward 1000 with speed 2 at 60 fps, t is about 0.033, so
            // the first step is 33. Near the end the steps shrink to 1 per frame.
            int up = (int)Mathf.Lerp(item.visualValue, item.currentValue, textAnimationSpeed * Time.deltaTime);
            int dif = up - item.visualValue;
            int diffa = Mathf.Abs(dif);
            diffa = diffa < 1 ? 1 : diffa;
            diffa = dif < 0 ? (diffa * -1) : diffa;
            item.visualValue += diffa;

            if (Mathf.Abs(item.visualValue - item.currentValue) <= lerpZeroThreshold)
            {
                item.visualValue = item.currentValue;
            }
            SetCurrencyText(item.text, item.format, item.visualValue);
        }
    }
}
