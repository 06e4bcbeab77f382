using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on every accessory prefab: lists the parts that bounce and the particle played on a bounce,
/// and tints the item.
/// </summary>
public class AccessoryColorHelper : MonoBehaviour
{
    public List<MovableChilds> movables = new List<MovableChilds>();
    public ParticleSystem particleTrigger;

    public void Colorize(Color color)
    {
        foreach (var itemRenderer in GetComponentsInChildren<Renderer>())
        {
            itemRenderer.material.color = color;
        }
    }

    public static void Colorize(List<ColorWithFloat> colorWithFloatList)
    {
        foreach (var entry in colorWithFloatList)
        {
            entry.material.color = entry.color;
        }
    }
}
