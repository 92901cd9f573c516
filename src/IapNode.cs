/*
 * Fills one in-app purchase entry from an IapInfo and sends taps on its buy button to IapManager.
 * Init must run before a tap, because OnEnterIap hands over the stored _iapInfo. Init sets the
 * icon, badges, reward text, bonus percent, first-purchase bonus and price. Separately,
 * FixedUpdate keeps a counter label in step with PlayerData when specailIap is 23 or 24.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapNode : MonoBehaviour
{
    public Button buyBtn;
    public Text txtPrice;
    public Text txtGet;
	public Text txtAddPercent;
    public Text txtTotalNum;

	public Text txtoldbills;//红色首充钞票数
	public Text txtbills;//首充显示的钞票数
	public Image iconImg;
    
    public Image hotImg;
	public Image valueImg;
	public Image addprecentImg;

	public Image noadsImg;

	public GameObject  FirstBuyShow;//显示首充额外赠送

    private IapInfo _iapInfo;

    /// <summary>
    /// 0 为未知，23 是摩托车钥匙，24 是摩托车生命
    /// </summary>
    public int specailIap = 0;

    public Sprite[] PromotionIapSprites;
    // Use this for initialization
    void Start ()
    {
        buyBtn.onClick.AddListener(OnEnterIap);
    }
	
	public void Init( IapInfo iapInfo){

        
		// Ids 11–13 use sprite 0 and ids 14–16 use sprite 1, so PromotionIapSprites needs two
		// entries when those ids occur. Other ids keep the icon set in the scene.
		if( iapInfo.id >= 11 && iapInfo.id <= 13) {

			iconImg.sprite = PromotionIapSprites[0];
		}else if( iapInfo.id >= 14 && iapInfo.id <= 16){

			iconImg.sprite = PromotionIapSprites[1];
		}

        _iapInfo = iapInfo;
        
        hotImg.gameObject.SetActive(_iapInfo.hot == 1);
		valueImg.gameObject.SetActive (_iapInfo.value == 1);
		noadsImg.gameObject.SetActive (_iapInfo.noads == 1);

		// Gold wins over diamond when both are set. When both are zero the reward text is hidden.
		if (_iapInfo.gold != 0) {
			txtGet.text = _iapInfo.gold + "";
		} else if (_iapInfo.diamond != 0) {
			txtGet.text = _iapInfo.diamond + "";
		} else {
			txtGet.gameObject.SetActive (false);
		}

		if (_iapInfo.addpercent != 0) {
			addprecentImg.gameObject.SetActive (true);
			txtAddPercent.text = "+ " + _iapInfo.addpercent + " %";
		} else {
			addprecentImg.gameObject.SetActive (false);
		}

		//首充钞票活动
		if (_iapInfo.id == 5) {

			// A stored 0 means this id's first purchase has not happened, so the bonus panel
			// shows. Ids 5–10 repeat this check with their own rates: 0.5 for 5 and 6, 0.2 for 7,
			// 0.3 for 8, and 0.6 for 9 and 10. Ids outside 5–10 leave FirstBuyShow as it is.
			if (PlayerPrefs.GetInt ("FirstBuyBills" + _iapInfo.id) == 0) {

				txtoldbills.text = _iapInfo.diamond + "钞票";
				// The sum is computed before the text is appended, so 100 diamonds at rate 0.5
				// shows 150 beside the old 100.
				txtbills.text = _iapInfo.diamond + iapInfo.diamond * 0.5f + "钞票";

				FirstBuyShow.SetActive (true);
			} else {

				FirstBuyShow.SetActive (false);
			}
		}
		if (_iapInfo.id == 6) {

			if (PlayerPrefs.GetInt ("FirstBuyBills" + _iapInfo.id) == 0) {
				
				txtoldbills.text = _iapInfo.diamond + "钞票";
				txtbills.text = _iapInfo.diamond + iapInfo.diamond * 0.5f + "钞票";

				FirstBuyShow.SetActive (true);
			} else {

				FirstBuyShow.SetActive (false);
			}
		}

		if (_iapInfo.id == 7) {

			if (PlayerPrefs.GetInt ("FirstBuyBills" + _iapInfo.id) == 0) {

				txtoldbills.text = _iapInfo.diamond + "钞票";
				txtbills.text = _iapInfo.diamond + iapInfo.diamond * 0.2f + "钞票";

				FirstBuyShow.SetActive (true);
			} else {

				FirstBuyShow.SetActive (false);
			}
		}

		if (_iapInfo.id == 8) {

			if (PlayerPrefs.GetInt ("FirstBuyBills" + _iapInfo.id) == 0) {

				txtoldbills.text = _iapInfo.diamond + "钞票";
				txtbills.text = _iapInfo.diamond + iapInfo.diamond * 0.3f + "钞票";

				FirstBuyShow.SetActive (true);
			} else {

				FirstBuyShow.SetActive (false);
			}
		}

		if (_iapInfo.id == 9) {

			if (PlayerPrefs.GetInt ("FirstBuyBills" + _iapInfo.id) == 0) {

				txtoldbills.text = _iapInfo.diamond + "钞票";
				txtbills.text = _iapInfo.diamond + iapInfo.diamond * 0.6f + "钞票";

				FirstBuyShow.SetActive (true);
			} else {

				FirstBuyShow.SetActive (false);
			}
		}

		if (_iapInfo.id == 10) {

			if (PlayerPrefs.GetInt ("FirstBuyBills" + _iapInfo.id) == 0) {

				txtoldbills.text = _iapInfo.diamond + "钞票";
				txtbills.text = _iapInfo.diamond + iapInfo.diamond * 0.6f + "钞票";

				FirstBuyShow.SetActive (true);
			} else {

				FirstBuyShow.SetActive (false);
			}
		}
			

		txtPrice.text = "￥ " + _iapInfo.price;
    }

    private void OnEnterIap()
    {
        SoundManger.instance.PlayClickSound();
        
        IapManager.instance.InPurchasing(_iapInfo);
    }

    private void FixedUpdate()
    {
        // This runs every physics step, so the owned count updates after a purchase. Any other
        // specailIap value leaves txtTotalNum untouched.
        if (specailIap == 23)
        {

            txtTotalNum.text = PlayerData.instance.unlockMotorKey + "";
        }
        else if (specailIap == 24)
        {

            txtTotalNum.text = PlayerData.instance.addMotorLife + "";
        }
    }
}
