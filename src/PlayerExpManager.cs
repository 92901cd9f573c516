/// <summary>
/// The player's level from PlayerData.playerExp: level n needs LEVEL_EXP[n - 1] experience.
/// </summary>
public class PlayerExpManager
{
    private static readonly int[] LEVEL_EXP = { 0, 1000, 3000, 6000, 10000, 15000, 21000, 28000, 36000, 45000 };

    private static PlayerExpManager _instance;

    public static PlayerExpManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerExpManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 1 for a new player, up to 10.
    /// </summary>
    public int GetPlayerLever()
    {
        int exp = PlayerData.instance.playerExp;
        int level = 1;
        while (level < LEVEL_EXP.Length && exp >= LEVEL_EXP[level])
        {
            level++;
        }
        return level;
    }
}
