/*
 * UI enums for direction, locale, keyboard type and NbType, each with None as zero.
 */
using UnityEngine;
public enum Dir
{
	None,
	U,
	D,
	L,
	R,
	UD,
	LR
}
public enum Locale
{
	None,
	Prep,
	Room,
	Yard,
	Park,
	Sport,
	Buty,
	Game,
	AuctionStreet,
	AuctionHouse
}
public enum KbType
{
	None,
	Dft,
	Email,
	Pw,
	Num
}
public enum NbType
{
	None,
	Curr,
	Prev,
	Next
}
