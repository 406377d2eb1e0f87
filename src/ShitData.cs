/// <summary>
/// One dropping: its id, the owner of the house it lies in, where it lies (x, z, place and floor).
/// </summary>
public class ShitData
{
    public string UUID;
    public string userId;
    public int x;
    public int z;
    public Locale loc;
    public int floor;
}
