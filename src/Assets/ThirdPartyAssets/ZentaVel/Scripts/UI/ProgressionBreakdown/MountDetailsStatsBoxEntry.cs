/*
 * One stat row in a mount details box: a value label plus a difference label showing how far the
 * value moved since the previous Initialize call. Reset clears that memory so the next Initialize
 * counts as a first showing.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class MountDetailsStatsBoxEntry : MonoBehaviour
{
    private bool initialStatShown;
    private float value;
    private float difference;

    public Text attributeLabel;
    public Text valueLabel;
    public Text differenceLabel;
    public Image iconImage;

    public void Reset()
    {
        initialStatShown = false;
        value = 0;
        difference = 0;

        differenceLabel.gameObject.SetActive(false);
    }

    public void SetUnknown()
    {
        valueLabel.text = "??";
        differenceLabel.text = string.Empty;
        differenceLabel.gameObject.SetActive(false);
    }

    public void Initialize(float value)
    {
        Initialize(value, string.Empty, string.Empty, null);
    }

    public void Initialize(float value, string valueAppend)
    {
        Initialize(value, valueAppend, string.Empty, null);
    }

    public void Initialize(float value, string valueAppend, string attributeName, Sprite iconSprite)
    {
        // The first call after Reset or creation shows no difference, while 40 followed by 55
        // gives 15. Value and difference are truncated to int, so 12.7 prints as 12, and a drop
        // prints with only its minus sign.
        difference = initialStatShown ? (value - this.value) : 0;
        this.value = value;
        initialStatShown = true;

        valueLabel.text = ((int)value).ToString() + valueAppend;

        if (differenceLabel != null)
        {
            differenceLabel.text = ((int)difference).ToString();
            differenceLabel.gameObject.SetActive(difference != 0);
        }

        if (!string.IsNullOrEmpty(attributeName))
        {
            attributeLabel.text = attributeName;
        }
        if (iconSprite != null)
        {
            iconImage.sprite = iconSprite;
        }
    }

    public void CopyEntry(MountDetailsStatsBoxEntry copyFrom)
    {
        // Copies the visible texts, the icon and the active flag only. This entry's stored value
        // and difference stay as they were.
        gameObject.SetActive(copyFrom.gameObject.activeSelf);

        attributeLabel.text = copyFrom.attributeLabel.text;
        valueLabel.text = copyFrom.valueLabel.text;
        iconImage.sprite = copyFrom.iconImage.sprite;
    }
}
