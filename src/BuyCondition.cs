/*
 * Holds one land cell's id, level, and gold or bone price.
 */
using UnityEngine;

/// <summary>
/// 扩充土地数量
/// </summary>
public class BuyCondition
{
    public int cellID;
    public int level;
    public int gold;
    public int bone;
}
