/// <summary>
/// Nine level kinds; LimitTime, valued zero, is what an unset field holds.
/// </summary>
public enum LevelType
{
    LimitTime,
    LimitSpeed,
    Sub,
    Gold,
    Overtake,
    ComboOvertake,
    TimeTrial,
    Endless,
    MultiPlayer,
}
