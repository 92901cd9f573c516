/*
 * Fills one garage list entry for a vehicle id and, when the entry is clicked, asks the garage
 * panel to refresh and load that vehicle. Init reads the vehicle's config and the player's
 * owned-vehicle record, then sets the icon, selection frame, lock, name and red dot. It stores the
 * id so the click handler can look up the config again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageNode : MonoBehaviour
{
    public Button Btn;
    public Text txtBikeName;
    public Text txtGlovePrice;
    public Image imgSelect;
    public Image imgGloveLock;
    public Image imgBikeIcon;
    public Image imgGloveIcon;
    public Image imgGloveBoughtIcon;
    public Image imgPriceBg;
    public GameObject redDot;
    public Sprite[] bikeSprites;
    public Sprite[] gloveSprites;
    public Sprite[] selectSprites;

    private int infoid;

    void Start()
    {

    }

    public void Init(int id)
    {
        infoid = id;
        VehicleCfgInfo cfg = VehicleManager.instance.GetVehicleInfo(id);

        imgGloveIcon.gameObject.SetActive(false);
        imgGloveBoughtIcon.gameObject.SetActive(false);
        // bikeSprites is indexed by id - 1, so vehicle ids are taken as starting at 1; id 1 uses
        // bikeSprites[0].
        imgBikeIcon.sprite = bikeSprites[id - 1];
        imgSelect.sprite = selectSprites[0];
        // The selection frame shows only for the vehicle the garage panel currently has selected.
        imgSelect.gameObject.SetActive(GaragePanel.instance._curId == cfg.id);

        VehicleInfo vehicle = PlayerData.instance.GetBoughtVehicle(cfg.id);

        imgGloveLock.gameObject.SetActive(vehicle == null);

        txtGlovePrice.gameObject.SetActive(false);

        txtBikeName.text = cfg.name;
        txtBikeName.gameObject.SetActive(true);
        imgPriceBg.gameObject.SetActive(true);
        // The red dot shows only when all four conditions hold: the vehicle is not yet owned, its
        // id is neither 3 nor 10, the player's gold covers its price, and the player's level meets
        // its required level.
        if (vehicle == null &&
            cfg.id != 3 && cfg.id != 10 
            && PlayerData.instance.gold >= cfg.gold
            && PlayerExpManager.instance.GetPlayerLever() >= cfg.level)
        {
            redDot.SetActive(true);
        }
        else
        {
            redDot.SetActive(false);
        }

        Btn.onClick.AddListener(OnEnterItem);
    }

    void OnEnterItem()
    {
        GaragePanel.instance.PlayClickSound();
        GaragePanel.instance.Refresh(infoid);
        VehicleCfgInfo vehicleCfg = VehicleManager.instance.GetVehicleInfo(infoid);
        GaragePanel.instance.LoadMotor(vehicleCfg);
    }
}
