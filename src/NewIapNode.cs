/*
 * Lets a shop entry start a purchase. Init stores the IapInfo, and Start wires buyBtn to
 * OnEnterIap. OnEnterIap plays a click sound, sets four GlobalConfig gift selectors to their shop
 * values and passes the stored info to IapManager.InPurchasing. If Init never ran, that info is
 * null.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewIapNode : MonoBehaviour
{

    public Button buyBtn;
    IapInfo _iapInfo;
    void OnEnable()
    {
      
    }
    public void Init(IapInfo iapInfo)
    {
        _iapInfo = iapInfo;
    }

    // Use this for initialization
    void Start()
    {
        buyBtn.onClick.AddListener(OnEnterIap);
        Debug.Log("111111111111111");
       
    }

    void OnDisable()
    {
    }

    void OnEnterIap()
    {
        SoundManger.instance.PlayClickSound();
        GlobalConfig.advanceOneGift = GlobalConfig.AdvanceOneGift.AdvanceOneShopredident;
        GlobalConfig.advanceTwoGift = GlobalConfig.AdvanceTwoGift.AdvanceTwoShopredident;
        GlobalConfig.seniorGift = GlobalConfig.SeniorGift.SeniorShopredient;
        GlobalConfig.functionGift = GlobalConfig.FunctionGift.Functionredient;
        IapManager.instance.InPurchasing(_iapInfo);
    }



    // Update is called once per frame
    void Update()
    {
       
    }
}
