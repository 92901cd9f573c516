/// <summary>
/// Gold cost of raising each attribute of bike id to level (Cfg/VehicleLevelUp).
/// </summary>
public class VehicleLevelUpInfo
{
    public int id { get; set; }
    public int level { get; set; }
    public int[] consumeGold { get; set; }

    public VehicleLevelUpInfo()
    {
        consumeGold = new int[3];
    }
}
