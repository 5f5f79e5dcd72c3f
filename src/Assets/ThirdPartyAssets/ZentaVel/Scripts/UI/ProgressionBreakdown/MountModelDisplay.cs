/*
 * Tints every listed renderer's _Color with altColor or baseColor. Renderer.material gives each
 * renderer its own material instance to change.
 */
using UnityEngine;

public class MountModelDisplay : MonoBehaviour
{
    private const string PROP_COLORIZE = "_Color";

    public Renderer[] renderers;
    public Color baseColor;
    public Color altColor;

    public void SetColorize(bool alternate)
    {
        Color c = alternate ? altColor : baseColor;

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.SetColor(PROP_COLORIZE, c);
        }
    }
}
