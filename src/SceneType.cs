/// <summary>The values are fixed: menus build them from digits.</summary>
public enum SceneType
{
    Beech = 0,
    Town = 1,
    Grass = 2,
    Countryside = 3,
    MarsRegion = 4,
}
