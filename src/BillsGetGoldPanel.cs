/*
 * Result popup for diamond exchanges and other payments. ShowPayBack activates this object and
 * shows exactly one of the success and failure texts. OnClose plays the click sound before
 * closing, while OnSetActiveFalse closes silently.
 */
using UnityEngine;
using ClientCore;
using UnityEngine.UI;


public class BillsGetGoldPanel : WWindow
{
    public Text txtPaySucss;
    public Text txtPayFail;

    // Use this for initialization
    void Start()
    {
        
    }

    public void ShowPayBack(bool payScus)
    {
        gameObject.SetActive(true);
        if (payScus)
        {
            txtPaySucss.gameObject.SetActive(true);
            txtPayFail.gameObject.SetActive(false);
        }
        else {
            txtPaySucss.gameObject.SetActive(false);
            txtPayFail.gameObject.SetActive(true);
        }
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }


    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
