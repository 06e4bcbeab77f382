/*
 * Sets one layer on a game object and on all its descendants, depth first.
 */
using UnityEngine;

public class WorldMapController : MonoBehaviour
{
    public static void SetLayerRecursive(GameObject obj, int layer)
    {
        obj.layer = layer;
        foreach (Transform child in obj.transform)
        {
            SetLayerRecursive(child.gameObject, layer);
        }
    }
}
