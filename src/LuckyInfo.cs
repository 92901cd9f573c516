/// <summary>
/// One sector of the lucky wheel (Cfg/Lucky): its place on the wheel (1 to 5), the reward
/// multiple it gives, and its weight in the draw.
/// </summary>
public class LuckyInfo
{
    public int id { get; set; }
    public int multiple { get; set; }
    public int weight { get; set; }
}
