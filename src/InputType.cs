/// <summary>None is the default: no input this frame.</summary>
public enum InputType
{
    None,
    Touch,
    Mouse1,
    Mouse2,
}
