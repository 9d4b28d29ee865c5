/*
 * Serializable display settings for one named point of interest: sprite, colour, size and
 * visibility flags.
 */
using UnityEngine;

[System.Serializable]
public class PoiConfig
{
    public PoiName name;
    public Sprite sprite;
    public bool alwaysShow;
    public Color color;
    public bool isDynamicColor;
    public Vector2 dimensions;
}
