/// <summary>
/// Three input phases in declaration order; Down, valued zero, is the default.
/// </summary>
public enum InputState
{
    Down,
    On,
    Up,
}
