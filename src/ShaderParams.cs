/*
 * Groups one shader's settings into a serializable struct that Unity can store inside components.
 */
using System;
using UnityEngine;

[Serializable]
public struct ShaderParams
{
    public bool enabled;
    public Shader shader;
    public float intensity;
    public float valueX;
    public float valueY;
    public float valueZ;
    public bool switchV;
    public Color color;
    public Texture texture;
}
