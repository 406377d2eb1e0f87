/*
 * Enums for care type, plant quality, growth stages, plant state, farm options and commands, and
 * game type.
 */
using UnityEngine;
public enum CareType
{
	/// <summary>
	/// None is 1, so the default value 0 matches no member.
	/// </summary>
	None = 1,
	Friend,
	Lover,
	iDogIn,
	iDogOut,
	oDogIn,
	oDogOut
}
public enum PlantQuality
{
	PQ_GOOD = 1,
	PQ_WELL,
	PQ_NORMAL
}
public enum GrowStage
{
	PLANT_GROW_STAGE_NONE,
	PLANT_GROW_STAGE_SEEDING,
	PLANT_GROW_STAGE_TO_HALF_MATURE,
	PLANT_GROW_STAGE_HALF_MATURE,
	PLANT_GROW_STAGE_TO_MATURE,
	PLANT_GROW_STAGE_MATURE,
	PLANT_GROW_STAGE_DIE
}
public enum PlantState
{
	PLANT_STATE_NONE = -1,
	PLANT_STATE_WATER,
	PLANT_STATE_FERTILIZE,
	PLANT_STATE_INSECTS
}
public enum FarmOption
{
	/// <summary>
	/// Water, Fertilize and Insects match FarmCmd's values 4 to 6, but Harvest is 7 here and 8 in
	/// FarmCmd.
	/// </summary>
	NONE = -1,
	Water = 4,
	Fertilize,
	Insects,
	Harvest,
	RemoveFlower
}
public enum FarmCmd
{
	NONE = -1,
	GetGardenData = 1,
	UnLockEarth,
	Plant,
	Water,
	Fertilize,
	Insects,
	RemoveFlower,
	Harvest,
	ChangeFlowerState,
	AddEarthPower
}
public enum GameType
{
	ENUM_NONE = -1,
	ENUM_CatchFresbee,
	ENUM_BigStomach
}
