using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HatAccesory
{
    public HatId hatId;
    public GameObject Prefab;
    public bool hideCharaterParts;
}

/// <summary>
/// A hand item; one prefab may serve both hands.
/// </summary>
[Serializable]
public class HandAccesory
{
    public HandId handId;
    public GameObject PrefabLeftHand;
    public GameObject PrefabRightHand;
}

/// <summary>
/// Every hat and hand item in the game, looked up by id.
/// </summary>
public class AccesoriesDatabase : MonoBehaviour
{
    public static AccesoriesDatabase Instance;

    public List<HatAccesory> hatList = new List<HatAccesory>();
    public List<HandAccesory> handList = new List<HandAccesory>();

    private void Awake()
    {
        Instance = this;
    }

    public HatAccesory GetHat(HatId id)
    {
        return hatList.Find(hat => hat.hatId == id);
    }

    public HandAccesory GetHand(HandId id)
    {
        return handList.Find(hand => hand.handId == id);
    }
}
