using UnityEngine;

/// <summary>
/// The garage's glove list: its GloveNode children are glove ids 1, 2, ... in order.
/// </summary>
public class GloveInfos : MonoBehaviour
{
    static GloveInfos _instance;
    public static GloveInfos instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        RefreshGloveInfos();
    }

    public void RefreshGloveInfos()
    {
        GloveNode[] nodes = GetComponentsInChildren<GloveNode>(true);
        for (int i = 0; i < nodes.Length; i++)
        {
            // Init adds its click listener again, so the old one goes first.
            nodes[i].Btn.onClick.RemoveAllListeners();
            nodes[i].Init(i + 1);
        }
    }
}
