/// <summary>
/// A plain data record of five integer properties with no behaviour.
/// </summary>
public class SpecialLevelModelInfo
{
    public int id { get; set; }
    public int mark { get; set; }
    public int gold { get; set; }
    public int level { get; set; }
    public int roadblock { get; set; }
}
