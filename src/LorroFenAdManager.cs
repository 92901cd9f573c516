/// <summary>
/// The checks and ad slots the windows ask of the SDK directly, over LorroFenSdkManager's SDK.
/// </summary>
public class LorroFenAdManager
{
    /// <summary>
    /// Made on the first read of Instance, then reused.
    /// </summary>
    private static LorroFenAdManager _instance;

    public static LorroFenAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LorroFenAdManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Read on every call, so each method reaches whichever SDK LorroFenSdkManager holds at that
    /// moment.
    /// </summary>
    private ILorroFenSdk Sdk
    {
        get { return LorroFenSdkManager.Instance.CurLorroFenSdk; }
    }

    /// <summary>
    /// IapInfos calls this with "free" to decide whether its free-diamonds button shows.
    /// </summary>
    public bool HasVideo(string pageType)
    {
        return Sdk.HasVideo(pageType);
    }

    public bool IsShowAdTip()
    {
        return Sdk.ShowAdTip();
    }

    public bool CanShowSwich(string swichType)
    {
        return Sdk.CanShowSwich(swichType);
    }

    /// <summary>
    /// The anchor and page type pass to the SDK unchanged.
    /// </summary>
    public void ShowBanner(int anchor, string pageType)
    {
        Sdk.ShowBanner(anchor, pageType);
    }

    public void ShowNative(string pageType, float x, float y, float width, float height)
    {
        Sdk.ShowNative(pageType, x, y, width, height);
    }
}
