/// <summary>
/// Two kinds of track, Single and Two, numbered 0 and 1.
/// </summary>
public enum TrackType
{
    Single,
    Two,
}
