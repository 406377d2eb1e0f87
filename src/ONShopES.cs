/*
 * Sport mode and sport state enums, each with None as zero.
 */
using UnityEngine;
public enum SportMode
{
	None,
	Pract,
	Match,
	Bet
}
public enum SportState
{
	None,
	Prep,
	Ready,
	Gun,
	Go,
	Jump,
	Fall,
	End,
	Over
}
