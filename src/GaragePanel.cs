using ClientCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage: the bike list (GarageNode children, ids 1, 2, ... in order), the preview of the bike
/// chosen, and the free-coin button. Play is open only for a bike the player owns.
/// </summary>
public class GaragePanel : MonoBehaviour
{
    static GaragePanel _instance;
    public static GaragePanel instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Set by the test-drive offer for the level it loads; the garage menu coming back ends it.
    /// </summary>
    public static bool IsTryUseCar;
    public static int TryUseCarId;

    public int _curId;
    public Button btnPlay;
    public Button btnFreeCoins;
    public Text txtFreeCoinsTime;

    void Awake()
    {
        _instance = this;
        IsTryUseCar = false;
        btnFreeCoins.onClick.AddListener(OnFreeCoins);
    }

    void Start()
    {
        // The garage stays hidden until the menu opens it.
        if (UIController.controlState != UIControlState.Garage)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        CheckForFreeCoins();
    }

    /// <summary>
    /// Selects bike id; an owned bike becomes the bike in use.
    /// </summary>
    public void Refresh(int id)
    {
        _curId = id;
        bool bought = PlayerData.instance.GetBoughtVehicle(id) != null;
        if (bought)
        {
            PlayerData.instance.curUseVehicle = id;
            PlayerData.instance.Save();
        }
        btnPlay.interactable = bought;

        GarageNode[] nodes = GetComponentsInChildren<GarageNode>(true);
        for (int i = 0; i < nodes.Length; i++)
        {
            // Init adds its click listener again, so the old one goes first.
            nodes[i].Btn.onClick.RemoveAllListeners();
            nodes[i].Init(i + 1);
        }
    }

    /// <summary>
    /// Replaces the preview model with the bike of cfg.
    /// </summary>
    public void LoadMotor(VehicleCfgInfo cfg)
    {
        if (PlayerData.instance.curPreviewMotor != null)
        {
            Destroy(PlayerData.instance.curPreviewMotor);
        }
        PlayerData.instance.curPreviewMotor = VehicleManager.instance.LoadPreviewModel(cfg, new Vector3(0f, 120f, 0f));
    }

    public void PlayClickSound()
    {
        SoundManger.instance.PlayClickSound();
    }

    public void PlayUnLockSound()
    {
        SoundManger.instance.PlaySealSound();
    }

    public void BackToMain()
    {
        gameObject.SetActive(false);
    }

    public void CheckForFreeCoins()
    {
        MainPanel.ShowFreeCoins(btnFreeCoins, txtFreeCoinsTime);
    }

    public void OnFreeCoins()
    {
        SoundManger.instance.PlayClickSound();
        TSingleton<UIManagerT>.Singleton.ShowWindow("FreeCoinsPanel");
    }
}
