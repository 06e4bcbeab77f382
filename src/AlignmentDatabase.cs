using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TransformData
{
    public Vector3 pos;
    public Vector3 scale;
    /// <summary>
    /// Euler angles in degrees.
    /// </summary>
    public Vector3 rot;
}

/// <summary>
/// Items that sit alike on a character, and where their spot goes: transform for a hat and the left
/// hand, transformHand for the right hand.
/// </summary>
[Serializable]
public class GroupObject
{
    public List<HatId> hatList = new List<HatId>();
    public List<FaceId> faceList = new List<FaceId>();
    public List<HandId> handList = new List<HandId>();
    public TransformData transform = new TransformData();
    public TransformData transformHand = new TransformData();
}

/// <summary>
/// Where each character holds each item.
/// </summary>
public class AlignmentDatabase : MonoBehaviour
{
    [Serializable]
    public class Entry
    {
        public CharacterId id;
        public List<GroupObject> groupList = new List<GroupObject>();
    }

    public static AlignmentDatabase Instance;

    public List<Entry> entryList = new List<Entry>();

    private void Awake()
    {
        Instance = this;
    }
}
