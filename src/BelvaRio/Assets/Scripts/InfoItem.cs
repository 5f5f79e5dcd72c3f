/*
 * Serializable display data: a name, description, and normal and disabled sprites.
 */
using UnityEngine;

[System.Serializable]
public class InfoItem
{
    public string name;
    public string description;
    public Sprite image;
    public Sprite disabledImage;
}
