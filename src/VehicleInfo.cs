/// <summary>
/// A bike the player owns: its id and the upgrade level of each of its three attributes. Kept as
/// JSON in PlayerData, so only the public id and attrLevel are written.
/// </summary>
public class VehicleInfo
{
    public int id { get; set; }
    public int[] attrLevel { get; set; }

    /// <summary>
    /// The catalogue entry, looked up on each use. Internal, so the JSON writer (which takes
    /// public members) leaves it out.
    /// </summary>
    internal VehicleCfgInfo cfg
    {
        get { return VehicleManager.instance.GetVehicleInfo(id); }
    }

    public VehicleInfo()
    {
        attrLevel = new int[3];
    }
}
