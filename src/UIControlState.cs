/// <summary>Entry is the default: the menu starts on touch-to-start.</summary>
public enum UIControlState
{
    Entry,
    Main,
    Garage,
    GameMode,
    Level,
    SpecailLevel,
    MuiltPlayer,
    Iap,
    SpecialIap,
}
