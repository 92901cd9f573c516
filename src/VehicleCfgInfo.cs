/// <summary>
/// One bike of the catalogue (Cfg/Vehicle). The three attributes are speed (km/h), acceleration
/// and handling: a start value, the value at the top upgrade level, and that level.
/// </summary>
public class VehicleCfgInfo
{
    public int id { get; set; }
    public string name { get; set; }
    public float[] startAttr { get; set; }
    public float[] maxAttr { get; set; }
    public int[] maxLevelAttr { get; set; }
    public int gold { get; set; }
    public int life { get; set; }
    public int level { get; set; }
    public string prefab { get; set; }
    public int bill { get; set; }

    public VehicleCfgInfo()
    {
        startAttr = new float[3];
        maxAttr = new float[3];
        maxLevelAttr = new int[3];
    }
}
