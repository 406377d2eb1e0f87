/*
 * Holds only the level of a family shop.
 */
using UnityEngine;

public class FamilyShopInfo
{
    public int level;
}
