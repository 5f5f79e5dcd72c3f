/*
 * Sets or clears the material of the sibling Image. The Image is looked up on first use and
 * cached. A missing Image logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helper to apply and remove material from the Image component.
/// </summary>
public class ImageMaterialHelper : MonoBehaviour
{
    #region Private Variables
    private Image image; //Cached reference

    [SerializeField]
    private Material applyMaterial;
    #endregion

    private void SetMaterial(Material material)
    {
        // Unity's bool conversion treats a destroyed Image as false, so a stale reference is
        // fetched again.
        if (!image)
            image = GetComponent<Image>();

        if (image)
        {
            image.material = material;
            return;
        }
        
        Debug.LogWarning("ImageMaterialHelper: Couldn't find Image component");
    }

    public void ApplyMaterial()
    {
        SetMaterial(applyMaterial);
    }

    public void RemoveMaterial()
    {
        // With a null material, a UI Image falls back to its default material.
        SetMaterial(null);
    }
}
