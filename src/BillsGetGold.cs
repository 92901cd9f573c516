/*
 * Exchanges diamonds for gold through eight fixed tiers. Start finds each tier's button by child
 * path and routes every click to Onbutton, passing the button itself; Onbutton compares it against
 * the fields to pick the tier. If the player has enough diamonds, the tier deducts its price, adds
 * the matching GlobalConfig gold amount and shows the success popup half a second later. Otherwise
 * the failure popup opens at once and PlayerData is left untouched.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class BillsGetGold : MonoBehaviour
{
    /// <summary>
    /// Tier buttons in price order: 1, 5, 10, 20, 50, 100, 200 and 1000 diamonds.
    /// </summary>
    Button _buttonOne;
    Button _buttonTwo;
    Button _buttonThree;
    Button _buttonFour;

    Button _buttonFive;
    Button _buttonSix;
    Button _buttonSenven;
    Button _buttonEight;

    // Use this for initialization
    void Start()
    {
        // Each child path must exist under this object. transform.Find returns null for a missing
        // path, and the GetComponent call on it then throws, which stops Start before any listener
        // is added.
        _buttonOne = transform.Find("IapOne/Button").GetComponent<Button>();
        _buttonTwo = transform.Find("IapTwo/Button").GetComponent<Button>();
        _buttonThree = transform.Find("IapThree/Button").GetComponent<Button>();
        _buttonFour = transform.Find("IapFour/Button").GetComponent<Button>();

        _buttonFive = transform.Find("IapFive/Button").GetComponent<Button>();
        _buttonSix = transform.Find("IapSix/Button").GetComponent<Button>();
        _buttonSenven = transform.Find("IapSenven/Button").GetComponent<Button>();
        _buttonEight = transform.Find("IapEight/Button").GetComponent<Button>();

        // Each lambda reads the field at click time. The field already holds the found button,
        // because all Find calls run before the listeners are added.
        _buttonOne.onClick.AddListener(() => { Onbutton(_buttonOne); });
        _buttonTwo.onClick.AddListener(() => { Onbutton(_buttonTwo); });
        _buttonThree.onClick.AddListener(() => { Onbutton(_buttonThree); });
        _buttonFour.onClick.AddListener(() => { Onbutton(_buttonFour); });
        _buttonFive.onClick.AddListener(() => {Onbutton(_buttonFive); });
        _buttonSix.onClick.AddListener(() => { Onbutton(_buttonSix); });
        _buttonSenven.onClick.AddListener(() => { Onbutton(_buttonSenven); });
        _buttonEight.onClick.AddListener(() => { Onbutton(_buttonEight); });
    }

    void Onbutton(Button btn)
    {
        // The eight blocks differ only in price and gold constant. Each button is a distinct
        // field, so at most one block matches a click.
        if (btn == _buttonOne) {
            // The check is >=, so an exact balance is enough. With 20 diamonds the fourth tier
            // leaves 0, while the fifth tier (50) opens the failure popup and nothing changes.
            if (PlayerData.instance.diamond >= 1)
            {
                PlayerData.instance.diamond -= 1;
                // The payout comes from GlobalConfig, not from the price, so changing a tier's
                // price here leaves its gold amount unchanged.
                PlayerData.instance.gold += GlobalConfig.GetGoldOne;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _buttonTwo) {
            if (PlayerData.instance.diamond >= 5)
            {
                PlayerData.instance.diamond -= 5;
                PlayerData.instance.gold += GlobalConfig.GetGoldTwo;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _buttonThree ) {
            if (PlayerData.instance.diamond >= 10)
            {
                PlayerData.instance.diamond -= 10;
                PlayerData.instance.gold += GlobalConfig.GetGoldThree;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _buttonFour ) {
            if (PlayerData.instance.diamond >= 20)
            {
                PlayerData.instance.diamond -= 20;
                PlayerData.instance.gold += GlobalConfig.GetGoldFour;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _buttonFive ) {
            if (PlayerData.instance.diamond >= 50)
            {
                PlayerData.instance.diamond -= 50;
                PlayerData.instance.gold += GlobalConfig.GetGoldFive;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _buttonSix) {
            if (PlayerData.instance.diamond >= 100)
            {
                PlayerData.instance.diamond -= 100;
                PlayerData.instance.gold += GlobalConfig.GetGoldSix;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _buttonSenven) {
            if (PlayerData.instance.diamond >= 200)
            {
                PlayerData.instance.diamond -= 200;
                PlayerData.instance.gold += GlobalConfig.GetGoldSenven;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _buttonEight) {
            if (PlayerData.instance.diamond >= 1000)
            {
                PlayerData.instance.diamond -= 1000;
                PlayerData.instance.gold += GlobalConfig.GetGoldEight;
                StartCoroutine(Buysuccess());
            }
            else {
                UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }
    }

    /// <summary>
    /// Runs on this MonoBehaviour, so Unity stops it if this object is deactivated or destroyed
    /// within the 0.5 s. The success popup is then not shown, although the exchange has already
    /// been applied.
    /// </summary>
    IEnumerator Buysuccess() {
        yield return new WaitForSeconds(0.5f);
        UIManager.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(true);
    }


    // Update is called once per frame
    void Update()
    {

    }
}
