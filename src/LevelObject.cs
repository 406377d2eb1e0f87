/*
 * Holds asset bundles keyed by string; the dictionary stays empty until a caller fills it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 层级obj
/// </summary>
public class LevelObject
{
    public Dictionary<string, AssetBundle> assetDict = new Dictionary<string ,AssetBundle>();
}
