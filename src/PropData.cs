/// <summary>
/// One prop on the sport track: its kind and the track distance of its middle.
/// </summary>
public class PropData
{
	public PropType type;
	public float midH;

	public PropData(PropType type, float midH)
	{
		this.type = type;
		this.midH = midH;
	}
}
