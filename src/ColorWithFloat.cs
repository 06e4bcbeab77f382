using System;
using UnityEngine;

/// <summary>
/// A material of the character, such as the eyes', and the colour it is given.
/// </summary>
[Serializable]
public class ColorWithFloat
{
    public Material material;
    public Color color;
}
