/// <summary>
/// Breeding states of a couple (InterData.baby): not yet, then the waiting stages on either side.
/// </summary>
public class IBaby
{
	public const int STATE_1_NOT_YET = 1;
	public const int STATE_2_YING_BABY_LV2 = 2;
	public const int STATE_3_YING_BABY_LV2 = 3;
	public const int STATE_4_YING_BABY_LV3 = 4;
	public const int STATE_5_YING_BABY_LV3 = 5;
}
