/*
 * Enums for market category, listed object kind, and auction or fixed sale.
 */
using UnityEngine;
public enum MarketType
{
	None,
	Item,
	Pet,
	MyAdd,
	MyExpire
}
public enum MarketObjType
{
	None,
	Item,
	Pet
}
public enum E_AUCTIONITEM_TYPE
{
	E_AUCTION,
	E_FIXED
}
