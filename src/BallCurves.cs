/*
 * Turns the inspector-filled entries array into a lookup from ball action to animation curve,
 * built once in Awake; it also holds a boing scale curve and a jump multiplier as plain settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BallCurves : MonoBehaviour
{
    [Serializable]
    public struct Entry
    {
        public BallActionType action;
        public AnimationCurve curve;
    }

    public Entry[] entries;
    public AnimationCurve boingScaleCurve;
    private Dictionary<BallActionType, AnimationCurve> curveDictionary = new Dictionary<BallActionType, AnimationCurve>();

    private void Awake()
    {
        PopulateDictionary();
    }

    private void PopulateDictionary()
    {
        for (int i = 0; i < entries.Length; i++)
        {
            // Duplicate actions keep the first entry's curve and later ones are skipped.
            if (!curveDictionary.ContainsKey(entries[i].action))
            {
                curveDictionary.Add(entries[i].action, entries[i].curve);
            }
        }
    }

    public AnimationCurve GetCurve(BallActionType action)
    {
        AnimationCurve result = null;
        // An action with no entry leaves result null, which is returned.
        curveDictionary.TryGetValue(action, out result);
        return result;
    }

    public float jumpForwardDownMultiplier = 1.23f;
}
