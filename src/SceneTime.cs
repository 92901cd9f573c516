/// <summary>
/// Three times of day for a scene, numbered from 0 in order.
/// </summary>
public enum SceneTime
{
    Noon,
    Dusk,
    Night,
}
