public class LevelInfo 
{
    public int id { get; set; }

    /// <summary>
    /// 大关卡，每大关有10小关
    /// </summary>
    public int group { get; set; }

    /// <summary>
    /// 关卡名字
    /// </summary>
    public string name { get; set; }
    public string desc { get; set; }

    public int passTime { get; set; }

    public LevelType levelType { get; set; }
    public TrackType trackType { get; set; }

    /// <summary>
    /// 长度
    /// </summary>
    public int distance { get; set; }

    /// <summary>
    /// buff时间 或者 钞票量 或者 复仇目标数量
    /// </summary>
    public int param1 { get; set; }

    /// <summary>
    /// 摧毁时间 或者 最高车速
    /// </summary>
    public int param2 { get; set; }
    
    /// <summary>
    /// 完成奖金
    /// </summary>
    public int prize { get; set; }

    /// <summary>
    /// 特殊关卡
    /// </summary>
    public bool special
    {
        // Gold, Endless, TimeTrial and MultiPlayer count as special; all other types do not.
        get { return levelType == LevelType.Gold || levelType == LevelType.Endless 
            || levelType == LevelType.TimeTrial || levelType == LevelType.MultiPlayer; }
    }

    /// <summary>
    /// 场景类型
    /// </summary>
    public SceneType sceneType { get; set; }

    /// <summary>
    /// 场景时间（白天、黄昏、晚上）
    /// </summary>
    public SceneTime sceneTime { get; set; }

    public int maxSpeed { get; set; }
    public int minSpeed { get; set; }

    public int cashFirst { get; set; }
    public int prizeFirst { get; set; }

    public int minVehicles { get; set; }
    public int maxVehicles { get; set; }

    public int luckyTask { get; set; }

    public int skipCash { get; set; }
    
    public string sceneName
    {
        // Scene names join both enum names with an underscore, so scene assets must follow that
        // pattern exactly.
        get { return sceneType.ToString() + "_" + sceneTime.ToString(); }
    }

    public int roadblock { get; set; }
}
