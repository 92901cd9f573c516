using UnityEngine;

/// <summary>
/// The store: its IapNode children list the diamond packs 5 to 10 in order (a node whose
/// specailIap is 23 or 24 sells that product), its NewIapNode children sell the packs 42 to 45 in
/// order, and its FreeDollarsForStore button shows while today's free diamonds last and a video is
/// ready.
/// </summary>
public class IapInfos : MonoBehaviour
{
    private static readonly int[] SHOP_IDS = { 5, 6, 7, 8, 9, 10 };

    private static readonly int[] PACK_IDS = { 42, 43, 44, 45 };

    private static IapInfos _instance;

    public static IapInfos instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        CheckForButton();
    }

    /// <summary>
    /// The store's Back, as the back key: UIController restores the state MainPanel.OpenIap kept.
    /// </summary>
    public void OnClickBack()
    {
        UIController.instance.OnClickBack();
    }

    public void CheckForButton()
    {
        IapNode[] nodes = GetComponentsInChildren<IapNode>(true);
        int next = 0;
        for (int i = 0; i < nodes.Length; i++)
        {
            if (nodes[i].specailIap != 0)
            {
                nodes[i].Init(IapManager.instance.GetIapInfoFromID(nodes[i].specailIap));
            }
            else if (next < SHOP_IDS.Length)
            {
                nodes[i].Init(IapManager.instance.GetIapInfoFromID(SHOP_IDS[next++]));
            }
        }
        NewIapNode[] packs = GetComponentsInChildren<NewIapNode>(true);
        for (int i = 0; i < packs.Length && i < PACK_IDS.Length; i++)
        {
            packs[i].Init(IapManager.instance.GetIapInfoFromID(PACK_IDS[i]));
        }
        FreeDollarsForStore free = GetComponentInChildren<FreeDollarsForStore>(true);
        if (free != null)
        {
            free.gameObject.SetActive(GameDataManager.GetFreeDollarsCountForStore() > 0 && LorroFenAdManager.Instance.HasVideo("free"));
        }
    }
}
