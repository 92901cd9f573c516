/// <summary>
/// Two traffic states, going forward or changing lane, numbered 0 and 1.
/// </summary>
public enum TrafficState
{
    GoingForward,
    ChangingLane,
}
