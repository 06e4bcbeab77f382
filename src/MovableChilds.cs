using System;
using UnityEngine;

/// <summary>
/// A moving part inside an accessory, with its rest and bounce target positions.
/// </summary>
[Serializable]
public class MovableChilds
{
    public GameObject obj;
    public Vector3 origPos;
    public Vector3 newPos;
}
