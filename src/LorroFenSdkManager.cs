/// <summary>
/// Holds the one SDK object the game talks to (AdBase and LorroFenAdManager go through it).
/// </summary>
public class LorroFenSdkManager
{
    private static LorroFenSdkManager _instance;

    private ILorroFenSdk _curLorroFenSdk;

    private LorroFenSdkManager()
    {
        _curLorroFenSdk = new LorroFenSdk();
    }

    public static LorroFenSdkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LorroFenSdkManager();
            }
            return _instance;
        }
    }

    public ILorroFenSdk CurLorroFenSdk
    {
        get
        {
            return _curLorroFenSdk;
        }
    }
}
