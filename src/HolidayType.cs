/// <summary>
/// Holidays with a gift pack; the value is the holiday's id in Cfg/HoliDay. TakeHoliDay keeps
/// "&lt;name&gt;&lt;year&gt;", so LiuyiYear gives the "LiuyiYear2024" key that UILiuYiIapPanel checks.
/// </summary>
public enum HolidayType
{
    LiuyiYear = 1,
}
